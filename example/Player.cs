/*
 * Turns typed lines into the input and messages the game would get from Unity and NGUI.
 * RegisterScenes maps every scene name to a builder. Start points persistent data at the save
 * folder, registers everything, loads Main and runs one frame. Do splits a line into words and
 * sends the named active object a click, trigger, collision or other event, then steps one frame;
 * wait advances time itself instead. Inspect and Shown print a component member through
 * reflection, and Show lists visible widgets and car colours. Objects are looked up by name, and a
 * miss is logged and skipped.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using NWH.WheelController3D;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Unity player's part: registers every scene and prefab, loads Main, and turns typed
/// lines into the clicks, touches and collisions that Unity and NGUI deliver.
/// </summary>
public static class Player
{
    public static void RegisterScenes()
    {
        SceneManager.Register("Main", MainScene.Build);
        // Names run from T1_01 to T1_100: the "00" format pads to two digits but never cuts, so
        // 100 keeps three. All hundred share the Challenge builder.
        for (int i = 1; i <= 100; i++) SceneManager.Register("T1_" + i.ToString("00"), Levels.Challenge);
        SceneManager.Register("FreeDrive_1", () => Levels.FreeDrive(false));
        SceneManager.Register("FreeDrive_2", () => Levels.FreeDrive(true));
        for (int i = 1; i <= 3; i++)
        {
            // A for loop shares one i across its lambdas, so the value is copied into a local
            // first: LandSpace_01 gets 2 missions, _02 gets 3 and _03 gets 4.
            int missions = i + 1;
            SceneManager.Register("LandSpace_0" + i, () => Levels.LandSpace(missions));
            SceneManager.Register("BonusLevel_0" + i, Levels.Bonus);
        }
        string[] courses = { "Terrain_Real_Racecourse", "Terrain_Real_Racecourse_2", "Terrain_Real_Racecourse_3", "Terrain_Real_Racecourse_4" };
        for (int i = 0; i < 4; i++)
        {
            // The array index is also the ScoreType value, so course i gets enum value i. The
            // limit grows by 15 per course: 60, 75, 90, 105.
            RacecourseMode.ScoreType type = (RacecourseMode.ScoreType)i;
            int limit = 60 + 15 * i;
            SceneManager.Register(courses[i], () => Levels.Racecourse(type, limit));
        }
        SceneManager.Register("Tuning", Levels.Tuning);
        Cars.RegisterPrefabs();
    }

    /// <summary>Registers everything, keeps the save data in saveFolder and loads Main.</summary>
    public static void Start(string saveFolder)
    {
        // This is set before any scene loads, so save code reads and writes under the given
        // folder. A relative path is made absolute against the current directory.
        Application.persistentDataPath = System.IO.Path.GetFullPath(saveFolder);
        RegisterScenes();
        SceneManager.LoadSceneAsync("Main");
        // The first frame lets the asynchronous load of Main proceed before any typed line is
        // handled.
        Engine.Step();
    }

    static GameObject Active(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Debug.Log("no active object " + name);
        return go;
    }

    static Collider ColliderOf(GameObject go)
    {
        return go == null ? null : go.GetComponent<Collider>();
    }

    /// <summary>
    /// Searches depth-first below t, not t itself. Each child is compared before its subtree, so
    /// with duplicate names the earliest in child order wins.
    /// </summary>
    static GameObject Child(Transform t, string name)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject found = t.GetChild(i).name == name ? t.GetChild(i).gameObject : Child(t.GetChild(i), name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" parses the same in any locale. A malformed number
    /// throws, and Program does not catch it.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one typed line, and at least one frame.</summary>
    public static void Do(string line)
    {
        // Words are split on runs of spaces or tabs. Commands read their arguments by index
        // without counting them, so a line with too few words throws.
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) { Engine.Step(); return; }
        GameObject target = null;
        switch (w[0])
        {
            case "click":
                target = Active(w[1]);
                // A disabled BoxCollider stands for a button NGUI would not hit, so the click is
                // refused. An object with no BoxCollider is still sent OnClick.
                BoxCollider box = target == null ? null : target.GetComponent<BoxCollider>();
                if (box != null && !box.enabled) Debug.Log(w[1] + " is not clickable now");
                else if (target != null) target.SendMessage("OnClick");
                break;
            case "touch":
                // The phase is matched ignoring case. For example, "touch 100 200 began 1" adds a
                // Began touch at (100, 200) for finger 1; the finger defaults to 0.
                Input.AddTouch(new Touch
                {
                    position = new Vector2(F(w[1]), F(w[2])),
                    phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), w[3], true),
                    fingerId = w.Length > 4 ? int.Parse(w[4]) : 0
                });
                break;
            case "tilt":
                Input.acceleration = new Vector3(F(w[1]), 0, 0);
                break;
            case "key":
                // Only Escape is pressed, whatever words follow.
                Input.PressKey(KeyCode.Escape);
                break;
            case "trigger":
                target = Active(w[1]);
                // The second name gives the entering collider. Both objects must be active and the
                // second must have a Collider, or nothing is sent.
                Collider other = ColliderOf(Active(w[2]));
                if (target != null && other != null) target.SendMessage("OnTriggerEnter", other);
                break;
            case "collide":
                target = Active(w[1]);
                if (target == null) break;
                // The fourth word names a descendant whose collider is the contact; "-" or no word
                // means the target itself. For example, "collide Car 12 - Wall" hits Car at
                // relative speed 12 on x, from Wall. A descendant that isn't found gives a null
                // contact collider.
                GameObject part = w.Length > 3 && w[3] != "-" ? Child(target.transform, w[3]) : target;
                target.SendMessage("OnCollisionEnter", new Collision
                {
                    gameObject = w.Length > 4 ? Active(w[4]) : null,
                    relativeVelocity = new Vector3(F(w[2]), 0, 0),
                    contacts = new[] { new ContactPoint { thisCollider = ColliderOf(part) } }
                });
                break;
            case "slide":
                target = Active(w[1]);
                if (target != null) target.GetComponent<UISlider>().value = F(w[2]);
                break;
            case "rpm":
                foreach (CarController car in Engine.Objects.Select(o => o.GetComponent<CarController>()).Where(c => c != null && !c.garageMode))
                    car.carRpm = F(w[1]);
                break;
            case "pause":
                // "on" sends true to every OnApplicationPause handler, and any other word sends
                // false.
                Engine.Broadcast("OnApplicationPause", w[1] == "on");
                break;
            case "inspect":
                target = Active(w[1]);
                // The words after the member are rejoined with single spaces, so a value keeps its
                // inner spaces but runs of spaces become one.
                if (target != null) Inspect(target, w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                break;
            case "wait":
                // Returns without the final Step, because Engine.Run advances the given seconds
                // itself.
                Engine.Run(F(w[1]), true);
                return;
            case "show":
                Show();
                break;
            default:
                Debug.Log("unknown line: " + line);
                break;
        }
        Engine.Step();
    }

    /// <summary>
    /// The editor's inspector: on the first of go's Transform and components with a public field
    /// or property member, sets it to value when one is given, then prints it.
    /// </summary>
    static void Inspect(GameObject go, string member, string value)
    {
        // The first component with a public instance field or property of that name wins. A field
        // is used when both exist.
        foreach (Component c in go.GetComponents<Component>())
        {
            FieldInfo field = c.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance);
            PropertyInfo property = c.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
            if (field == null && property == null) continue;
            if (value != null)
            {
                // Convert.ChangeType parses the text into the member's type. It works for
                // IConvertible types such as numbers, bools and strings, and throws for others
                // such as Vector3 or enums.
                object v = Convert.ChangeType(value, field != null ? field.FieldType : property.PropertyType, CultureInfo.InvariantCulture);
                if (field != null) field.SetValue(c, v);
                else property.SetValue(c, v);
            }
            // The value is read back after setting, so the line shows what the member actually
            // holds.
            Console.WriteLine(go.name + "." + member + " = " + Shown(field != null ? field.GetValue(c) : property.GetValue(c)));
            return;
        }
        Debug.Log("no member " + member + " on " + go.name);
    }

    /// <summary>A value as the inspector line prints it.</summary>
    static string Shown(object v)
    {
        // Numbers print alike, with up to three decimals and no trailing zeros: 2.5f gives "2.5",
        // 1.23456 gives "1.235" and 7 gives "7".
        if (v is float || v is double || v is decimal || v is int || v is long)
            return Convert.ToDouble(v).ToString("0.###", CultureInfo.InvariantCulture);
        if (v is Vector3 p) return "(" + Shown(p.x) + ", " + Shown(p.y) + ", " + Shown(p.z) + ")";
        if (v is UnityEngine.Object o) return o.name;
        // A collection prints its count and then each item through Shown, so a list of 2 and 3.5
        // gives "2 [2 3.5]". Strings are not ICollection and fall through to ToString.
        if (v is ICollection items) return items.Count + " [" + string.Join(" ", items.Cast<object>().Select(Shown)) + "]";
        return v == null ? "null" : v.ToString();
    }

    /// <summary>
    /// The scene's name, each active label, sprite and panel with what it shows, and each active
    /// car's colour.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            UILabel label = go.GetComponent<UILabel>();
            UISprite sprite = go.GetComponent<UISprite>();
            UIPanel panel = go.GetComponent<UIPanel>();
            // When an object has several of these, a label wins over a sprite and a sprite over a
            // panel.
            UIRect rect = (UIRect)label ?? (UIRect)sprite ?? panel;
            if (rect == null) continue;
            string shown = label != null ? "\"" + label.text + "\"" : sprite != null ? "[" + sprite.spriteName + "]" : "panel";
            // Alpha is printed only when it is not exactly 1, with up to two decimals.
            Console.WriteLine("  " + go.name + " " + shown + (rect.alpha != 1 ? " alpha " + rect.alpha.ToString("0.##", CultureInfo.InvariantCulture) : ""));
        }
        foreach (CarColorPalet car in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<CarColorPalet>()).Where(c => c != null))
        {
            // Channels are scaled from 0–1 to 0–255 and rounded; Math.Round rounds a .5 to the
            // even neighbour.
            Color c = car.carBody.GetColor("_Color");
            Console.WriteLine("  " + car.name + " colour (" + Math.Round(c.r * 255) + ", " + Math.Round(c.g * 255) + ", " + Math.Round(c.b * 255) + ")");
        }
    }
}
