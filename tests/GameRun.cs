using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game through the example's scenes, on a fresh save folder, with the static
/// state of the game and its stand-ins as a new process would have it.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly string Save;
    public readonly List<string> Log = new List<string>();
    readonly bool ownSave;

    static GameRun()
    {
        // The race course's System.Timers.Timer fires on a pool thread while a paced wait sleeps.
        System.Threading.ThreadPool.SetMinThreads(8, 8);
    }

    public GameRun(bool start = true, string save = null, string proxy = "http://127.0.0.1:9")
    {
        Engine.Reset();
        ResetStatics();
        ownSave = save == null;
        Save = save ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Debug.onLog += line => { lock (Log) Log.Add(line); };
        Application.persistentDataPath = Save;
        if (start) Start();
    }

    /// <summary>Loads Main and waits for the garage's fake loading to end.</summary>
    public void Start()
    {
        Player.Start(Save);
        Wait(1);
    }

    static Dictionary<FieldInfo, object> initial;

    /// <summary>
    /// Puts every static field of the game, the stand-ins and the start back to its first value;
    /// an object of theirs is made afresh.
    /// </summary>
    static void ResetStatics()
    {
        Assembly[] ours = { typeof(GameDB).Assembly, typeof(Engine).Assembly, typeof(Player).Assembly };
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type type in ours.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in initial)
        {
            object value = field.Value;
            if (value != null && value.GetType().IsClass && !(value is string) && !(value is Delegate) && ours.Contains(value.GetType().Assembly))
                value = Activator.CreateInstance(value.GetType(), true);
            field.Key.SetValue(null, value);
        }
    }

    public void Do(params string[] lines)
    {
        foreach (string line in lines) Player.Do(line);
    }

    /// <summary>Runs game time without pacing it to the wall clock.</summary>
    public void Wait(float seconds) { Engine.Run(seconds, false); }

    public static GameObject Obj(string name) { return GameObject.Find(name); }
    public static bool Shown(string name) { return GameObject.Find(name) != null; }
    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    public static string Text(string name) { return Get<UILabel>(name).text; }
    public static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
    public int Coins { get { return GameDB.instance._GetCoin(); } }
    public bool Logged(string part) { lock (Log) return Log.Any(l => l.Contains(part)); }

    /// <summary>Buys the car on show, opens the challenge page and the given level.</summary>
    public void OpenLevel(int level)
    {
        Do("click Purchase", "click Confirm", "click Start", "click Challenge", "click Level_" + level.ToString("00"));
        Wait(0.2f);
    }

    public void Dispose()
    {
        Engine.Reset();
        if (ownSave) Directory.Delete(Save, true);
    }
}
