/*
 * Builds scene objects by hand, the way a scene file would. Each helper creates or extends a
 * GameObject, applies settings through an optional callback right after AddComponent, and returns
 * the piece for more wiring. Obj handles the parent, layer, tag and active state. Sprite, Button
 * and Clickable build on Obj, so a button is a sprite with a BoxCollider and a click handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small builders for scene objects: what the inspector would hold, set before anything wakes.
/// </summary>
public static class Ui
{
    /// <summary>
    /// Obj copies the parent's layer only when a child is created, so a root's layer must be set
    /// before its children are made.
    /// </summary>
    public const int CarLayer = 8, UiLayer = 5;

    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
            go.layer = parent.layer;
        }
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        if (set != null) set(c);
        return c;
    }

    public static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
    {
        return Add<UILabel>(Obj(name, parent, active), l => l.text = text);
    }

    public static UISprite Sprite(string name, GameObject parent, bool active = true)
    {
        // The sprite name is the object's name in lower case, so Sprite("PlayButton", p) shows
        // "playbutton".
        return Add<UISprite>(Obj(name, parent, active), s => s.spriteName = name.ToLowerInvariant());
    }

    public static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        Add<UIPanel>(go);
        return go;
    }

    /// <summary>
    /// Moves go to (x, y, 0) and gives it a cube collider whose side is size.
    /// </summary>
    public static BoxCollider Box(GameObject go, float x = 0, float y = 0, float size = 1, bool trigger = false)
    {
        go.transform.position = new Vector3(x, y, 0);
        return Add<BoxCollider>(go, b => { b.size = new Vector3(size, size, size); b.isTrigger = trigger; });
    }

    /// <summary>A clickable sprite whose GUIButton calls method on target.</summary>
    public static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, bool active = true)
    {
        GameObject go = Sprite(name, parent, active).gameObject;
        Add<BoxCollider>(go);
        // The handler is bound by method name, so a wrong name shows up only when clicked, as a
        // log line from EventDelegate.
        Add<GUIButton>(go).onClick.Add(new EventDelegate(target, method));
        return go;
    }

    /// <summary>A clickable sprite for a class that takes NGUI's OnClick itself.</summary>
    public static T Clickable<T>(string name, GameObject parent, Action<T> set = null) where T : MonoBehaviour, new()
    {
        GameObject go = Sprite(name, parent).gameObject;
        Add<BoxCollider>(go);
        // The added component handles OnClick itself, which Player's click command delivers
        // through SendMessage.
        return Add(go, set);
    }

    /// <summary>A stopped tween on go whose end calls method on target.</summary>
    public static TweenAlpha Tween(GameObject go, float duration, MonoBehaviour target = null, string method = null)
    {
        // The tween starts disabled, so it doesn't advance until PlayForward or Play enables it.
        // By default it fades alpha from 1 to 0.
        TweenAlpha t = Add<TweenAlpha>(go, tw => { tw.duration = duration; tw.enabled = false; });
        // Without a target no listener is added, and method is ignored.
        if (target != null) t.onFinished.Add(new EventDelegate(target, method));
        return t;
    }

    public static List<T> List<T>(params T[] items) { return new List<T>(items); }
}
