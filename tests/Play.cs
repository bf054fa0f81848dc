using System;
using System.IO;
using GooglePlayGames;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-ins keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as a player does, through the host example, from fresh PlayerPrefs and a fresh store.
public abstract class Play : IDisposable
{
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        PlayerPrefs.file = Path.GetTempFileName();
        PlayerPrefs.DeleteAll();
        OpenIAB.Reset();
        PlayGamesPlatform.Instance = null;
        Engine.quit = false;
        Console.SetOut(log);
    }

    public void Dispose() => PlayerPrefs.DeleteAll();

    protected static void Do(params string[] actions) => Array.ForEach(actions, Host.Do);

    // The menu after its first frame; the store answers on the frames after it.
    protected static void StartMenu() => Host.Start();

    // From the menu into level 1, started.
    protected static GameScript StartLevel()
    {
        Host.Start();
        Do("SelectLevel 1");
        return UnityEngine.Object.FindObjectOfType<GameScript>();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Text(string name) => Find<Text>(name).text;

    protected static bool Shown(string name) => Find<Canvas>(name).enabled;

    protected static PlayGamesPlatform Games => PlayGamesPlatform.Instance;
}
