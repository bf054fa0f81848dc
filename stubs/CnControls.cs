// Stand-in for the touch-input package: the on-screen driving buttons, read from the engine's
// button state that the host feeds.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);
        public static bool GetButtonUp(string buttonName) => Input.GetButtonUp(buttonName);
    }
}
