/*
 * Builds GameObjects, UI objects and buttons in code under a given parent, then fills a
 * component's empty inspector fields with blank assets or new child objects. Go is the base that
 * every other builder calls, and Make, Ui, Label and Btn layer components on top of it. Fill walks
 * a component's own type and its base types in this assembly and reads each serializable field,
 * while Art produces the value for each empty one. FillAll runs Fill over every MonoBehaviour
 * under a root, including inactive ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Builds objects the way the Unity inspector had set them: components, serialized fields, button handlers, blank art.
public static class Kit
{
    // a GameObject under parent
    public static GameObject Go(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false, the local position, rotation and scale stay as
            // created, so the child starts at its parent's origin.
            go.transform.SetParent(parent, false);
        }
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    public static GameObject Go(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        GameObject go = Go(name, parent, components);
        go.transform.localPosition = localPosition;
        return go;
    }

    // a prefab root, kept off (no Awake) until Resources.Register makes it an asset
    public static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static T Make<T>(string name, Transform parent) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    public static T Make<T>(string name, Transform parent, Vector3 localPosition) where T : Component
    {
        return Go(name, parent, localPosition).AddComponent<T>();
    }

    // a UI object (RectTransform) with its component
    public static T Ui<T>(string name, Transform parent) where T : Component
    {
        GameObject go = Go(name, parent);
        // The check keeps the call from adding a second RectTransform when the object already has
        // one.
        if (go.GetComponent<RectTransform>() == null)
        {
            go.AddComponent<RectTransform>();
        }
        // The RectTransform is already on the object, so asking for it returns that one instead of
        // adding another.
        return typeof(T) == typeof(RectTransform) ? go.GetComponent<T>() : go.AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text)
    {
        Text t = Ui<Text>(name, parent);
        t.text = text;
        return t;
    }

    // a Button the player clicks by its GameObject name, wired as the inspector's onClick
    public static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Image img = Ui<Image>(name, parent);
        Button b = img.gameObject.AddComponent<Button>();
        // A null action gives a button with no listener.
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    // the component T on a new button, the button calling handler(T)
    public static T Btn<T>(string name, Transform parent, Action<T> handler) where T : Component
    {
        T c = null;
        // The lambda captures c, which is still null here, and reads it only when clicked, so the
        // handler gets the component that the next line adds.
        Button b = Btn(name, parent, () => handler(c));
        c = b.gameObject.AddComponent<T>();
        return c;
    }

    public static AudioClip Clip(string name)
    {
        // One second of mono audio: 44100 samples on one channel at 44100 Hz, not streamed.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    public static Sprite BlankSprite()
    {
        // The sprite covers the whole 4×4 texture, with its pivot at the centre.
        return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    public static Material BlankMaterial()
    {
        return new Material(Shader.Find("Standard"));
    }

    /// <summary>
    /// These are the component types that Art creates on a new child object rather than as an
    /// asset.
    /// </summary>
    static readonly Type[] s_ArtComponents = { typeof(ParticleSystem), typeof(Light), typeof(LensFlare), typeof(AudioSource), typeof(Animation), typeof(Text), typeof(Image), typeof(Slider), typeof(InputField), typeof(RectMask2D), typeof(ScrollRect), typeof(GridLayoutGroup), typeof(MeshRenderer) };

    static bool IsArt(Type t)
    {
        // These are the field types that Fill will fill. Arrays and Lists of them are handled
        // separately by Fill.
        return t == typeof(AudioClip) || t == typeof(Sprite) || t == typeof(Material) || t == typeof(Texture2D) || t == typeof(GameObject)
            || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(Renderer) || Array.IndexOf(s_ArtComponents, t) >= 0;
    }

    // blank art: an asset, or a child object holding the component
    static object Art(Type t, string name, Transform owner)
    {
        if (t == typeof(AudioClip)) return Clip(name);
        if (t == typeof(Sprite)) return BlankSprite();
        if (t == typeof(Material)) return BlankMaterial();
        if (t == typeof(Texture2D)) return new Texture2D(4, 4);
        // The owner is checked before the child is made, so a child of a UI object is itself made
        // a UI object.
        bool ui = owner.GetComponent<RectTransform>() != null;
        GameObject go = Go(name, owner);
        if (ui || typeof(Graphic).IsAssignableFrom(t) || t == typeof(RectTransform) || t == typeof(Slider) || t == typeof(InputField) || t == typeof(ScrollRect) || t == typeof(RectMask2D) || t == typeof(GridLayoutGroup))
        {
            go.AddComponent<RectTransform>();
        }
        // A GameObject field gets the new child itself, and a Transform or RectTransform field
        // gets the child's own transform.
        if (t == typeof(GameObject)) return go;
        if (typeof(Transform).IsAssignableFrom(t)) return go.GetComponent(t);
        // A field typed Renderer gets a MeshRenderer, which is a concrete renderer.
        if (t == typeof(Renderer)) t = typeof(MeshRenderer);
        // An InputField gets a child named "Text" with a Text component before the InputField
        // itself is added.
        if (t == typeof(InputField)) Ui<Text>("Text", go.transform);
        return go.AddComponent(t);
    }

    // fills every inspector field (public or [SerializeField]) still empty with blank art
    public static T Fill<T>(T c) where T : Component
    {
        // The walk climbs base types only while they belong to Kit's assembly, so it skips the
        // fields of MonoBehaviour and other engine types.
        for (Type t = c.GetType(); t != null && t.Assembly == typeof(Kit).Assembly; t = t.BaseType)
        {
            // DeclaredOnly reads each level's fields once, even though the loop visits every level
            // of the type hierarchy.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A field qualifies only if it is public or marked [SerializeField], and also is
                // not [NonSerialized] and not [HideInInspector].
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector), false))
                {
                    continue;
                }
                Type ft = f.FieldType;
                object v = f.GetValue(c);
                if (IsArt(ft))
                {
                    // Casting to UnityEngine.Object uses Unity's overloaded ==, so a destroyed
                    // object also counts as empty.
                    if (v == null || ((UnityEngine.Object)v) == null)
                    {
                        f.SetValue(c, Art(ft, f.Name, c.transform));
                    }
                }
                else if (ft.IsArray && IsArt(ft.GetElementType()) && (v == null || ((Array)v).Length == 0))
                {
                    // An empty or null array gets five items, named after the field plus an index;
                    // for example, a field named icons gives icons0 through icons4.
                    Array a = Array.CreateInstance(ft.GetElementType(), 5);
                    for (int i = 0; i < 5; i++) a.SetValue(Art(ft.GetElementType(), f.Name + i, c.transform), i);
                    f.SetValue(c, a);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsArt(ft.GetGenericArguments()[0]) && ft.GetGenericArguments()[0] != typeof(GameObject))
                {
                    // A non-empty list is left as it is. A null list is replaced with a new one,
                    // and List<GameObject> never reaches this branch.
                    IList l = (IList)v ?? (IList)Activator.CreateInstance(ft);
                    if (l.Count == 0)
                    {
                        for (int i = 0; i < 5; i++) l.Add(Art(ft.GetGenericArguments()[0], f.Name + i, c.transform));
                    }
                    f.SetValue(c, l);
                }
            }
        }
        return c;
    }

    // fills every component below root
    public static void FillAll(GameObject root)
    {
        // includeInactive is true, so objects kept off by Root are still filled.
        foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            Fill(m);
        }
    }
}
