/*
 * Small builders for GameObjects, components, assets, sprites, clips, colliders and contact
 * filters. Each returns what it created, so calls can be chained, and the optional set callback
 * runs right after creation, before the caller sees the object.
 */
using System;
using UnityEngine;

/// <summary>
/// The few helpers the example uses to add objects, components and assets, as the editor would.
/// </summary>
public static class Make
{
    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // Passing worldPositionStays as false makes x and y below local to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // The object is deactivated only after it has been placed, so a child is never left
        // inactive without a position.
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>A child object holding one component.</summary>
    public static T Child<T>(this GameObject go, string name, float x = 0, float y = 0, Action<T> set = null, bool active = true) where T : Component
    {
        // Returns the component, not the child object; use its gameObject to reach the child.
        return Go(name, go.transform, x, y, active).Add(set);
    }

    public static Transform Point(this GameObject go, string name, float x = 0, float y = 0) => Go(name, go.transform, x, y).transform;

    public static T Asset<T>(string name, Action<T> set = null) where T : ScriptableObject
    {
        var a = ScriptableObject.CreateInstance<T>();
        // The name is set before the callback, so the callback can already read it.
        a.name = name;
        set?.Invoke(a);
        return a;
    }

    public static Sprite Sprite(string name, float w = 1, float h = 1) => new Sprite(name, new Vector2(w, h));

    public static AudioClip Clip(string name) => new AudioClip(name, 1f);

    public static SpriteRenderer Art(this GameObject go, string sprite, float w = 1, float h = 1) =>
        go.Add<SpriteRenderer>(r => r.sprite = Sprite(sprite, w, h));

    public static BoxCollider2D Box(this GameObject go, float w, float h, bool trigger) =>
        go.Add<BoxCollider2D>(c => { c.size = new Vector2(w, h); c.isTrigger = trigger; });

    public static ContactFilter2D Filter(params string[] layers)
    {
        var f = new ContactFilter2D();
        f.useLayerMask = true;
        // Layers that do not exist are dropped from the mask by GetMask.
        f.layerMask = LayerMask.GetMask(layers);
        return f;
    }

    /// <summary>
    /// Returns -1 for an undefined layer, so Program.Start defines the layers before any build
    /// runs.
    /// </summary>
    public static int Layer(string name) => LayerMask.NameToLayer(name);
}
