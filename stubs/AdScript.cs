// Stand-in for the game's door to the ad service: it only prints that an interstitial is shown.
using UnityEngine;

public class AdScript : MonoBehaviour
{
    public void ShowInt()
    {
        Debug.Log("Interstitial ad shown");
    }
}
