using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The host example: does the engine's part. It loads the menu, runs the frames, takes the player's
// actions from standard input, one a line, and prints what the player would see change.
public static class Host
{
    // What the menu wires to each slider.
    static readonly Dictionary<string, string> sliders = new Dictionary<string, string> {
        { "ChangeVolume", "SwitchMusic" }, { "SoundSlider", "SetSound" }, { "ChangeCamera", "SwitchCameraLevel" },
        { "ChangeView", "SwitchCameraView" }, { "GraphicsSlider", "SwitchShadows" } };
    static Dictionary<string, string> seen = new Dictionary<string, string>();
    static List<GameObject> sceneShown;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    // Loads the menu and lets its first frame pass.
    public static void Start()
    {
        Engine.scenes = Scenes.names;
        Engine.build = Scenes.Build;
        Engine.Load(0);
        Engine.Frame();
        Show();
    }

    // One action of the player's, then a frame.
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "frames":
                    for (int n = int.Parse(words[1]); n > 1; n--)
                    {
                        Engine.Frame();
                    }
                    break;
                case "press":
                    Input.Press(words[1]);
                    break;
                case "release":
                    Input.Release(words[1]);
                    break;
                case "key":
                    Input.Tap(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "slider":
                    GameObject.Find(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    Call(sliders[words[1]], null);
                    break;
                default:
                    Call(words[0], words.ElementAtOrDefault(1));
                    break;
            }
        }
        catch (Exception e)
        {
            e = e.InnerException ?? e;
            Console.WriteLine("Can't do \"" + line + "\": " + e.GetType().Name + ": " + e.Message);
        }
        List<GameObject> scene = Engine.objects;
        Engine.Frame();
        if (Engine.objects != scene)
        {
            // A newly loaded scene is seen after its first frame.
            Engine.Frame();
        }
        Show();
    }

    // Calls a public method of the scene's script, as the scene's button does.
    static void Call(string method, string argument)
    {
        MonoBehaviour script = UnityEngine.Object.FindObjectOfType<MainMenuScript>() ?? (MonoBehaviour)UnityEngine.Object.FindObjectOfType<GameScript>();
        MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            ?? throw new MissingMethodException(script.GetType().Name + " has no method " + method);
        ParameterInfo[] parameters = m.GetParameters();
        object[] args = parameters.Select(p => p.ParameterType == typeof(int) ? int.Parse(argument) : (object)argument).ToArray();
        m.Invoke(script, args);
    }

    // Prints each object whose look changed since the last time.
    static void Show()
    {
        if (sceneShown != Engine.objects)
        {
            sceneShown = Engine.objects;
            seen.Clear();
            Console.WriteLine("== " + Application.loadedLevelName + " ==");
        }
        Dictionary<string, string> now = new Dictionary<string, string>();
        foreach (GameObject o in Engine.objects)
        {
            now[o.name] = !o.activeSelf ? "inactive" : string.Join(", ", o.components.Select(c => c switch
            {
                Canvas k => k.enabled ? "shown" : "hidden",
                Text t => t.enabled ? "\"" + t.text + "\"" : "hidden",
                Image i => i.enabled ? i.color.ToString() : "hidden",
                Button b => b.interactable ? "" : "blocked",
                Slider s => s.value.ToString(CultureInfo.InvariantCulture),
                _ => "",
            }).Where(state => state != ""));
        }
        foreach (KeyValuePair<string, string> o in now.Where(o => o.Value != "" && (!seen.TryGetValue(o.Key, out string was) || was != o.Value)))
        {
            Console.WriteLine(o.Key + ": " + o.Value);
        }
        seen = now;
    }
}
