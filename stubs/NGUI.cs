// Replacement for the NGUI interface kit: widgets and panels that hold what they show, tweens
// that run for their duration and then execute onFinished, sliders that execute onChange, event
// delegates bound by method name, and Localization read from Resources/Localization.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public float alpha = 1;
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100, height = 100;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect { }

public class UIProgressBar : MonoBehaviour
{
    float current;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return current; }
        set
        {
            float v = Mathf.Clamp(value, 0, 1);
            if (v == current) return;
            current = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar { }

/// <summary>A method by name on a target, with parameters read from other objects when it runs.</summary>
public class EventDelegate
{
    public class Parameter
    {
        readonly object source;
        readonly string member;

        public Parameter(object source, string member)
        {
            this.source = source;
            this.member = member;
        }

        public object value
        {
            get
            {
                Type t = source.GetType();
                PropertyInfo p = t.GetProperty(member);
                return p != null ? p.GetValue(source) : t.GetField(member).GetValue(source);
            }
        }
    }

    readonly MonoBehaviour target;
    readonly string methodName;
    public Parameter[] parameters = new Parameter[0];

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        // Only the first parameter is passed here, while NGUI's EventDelegate passes each
        // parameter in its list.
        object arg = parameters.Length > 0 ? parameters[0].value : null;
        if (!Engine.Call(target, methodName, arg)) Debug.Log("EventDelegate: no method " + methodName);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public class UITweener : MonoBehaviour
{
    public float duration = 1;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    bool forward = true;

    protected virtual void Apply(float f) { }

    public void ResetToBeginning()
    {
        factor = forward ? 0 : 1;
        Apply(factor);
    }

    public void PlayForward() { Play(true); }

    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    void Update()
    {
        // Runs once, linearly, with no delay. NGUI's UITweener also offers looping and ping-pong
        // styles, an animation curve and a start delay, and this stub has none of them.
        factor += (forward ? 1 : -1) * Time.deltaTime / duration;
        bool finished = factor >= 1 || factor <= 0;
        factor = Mathf.Clamp(factor, 0, 1);
        Apply(factor);
        if (!finished) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 0;

    protected override void Apply(float f)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, f);
    }
}

public static class Localization
{
    static Dictionary<string, string> table;

    /// <summary>The English text of a key from Resources/Localization.txt, or the key itself.</summary>
    public static string Get(string key)
    {
        if (table == null)
        {
            table = new Dictionary<string, string>();
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int comma = line.IndexOf(',');
                    if (comma > 0) table[line.Substring(0, comma)] = line.Substring(comma + 1);
                }
        }
        return table.TryGetValue(key, out string text) ? text : key;
    }
}

public static class NGUITools
{
    /// <summary>The first active camera whose culling mask draws the layer.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (GameObject go in Engine.objects)
        {
            Camera cam = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
            if (cam != null && cam.enabled && (cam.cullingMask & (1 << layer)) != 0) return cam;
        }
        return null;
    }
}
