// Helpers the scene and prefab builders use to make objects as the Unity editor would hold them.
// Art and sound clips are blank placeholders that carry only a name (and a length for clips).
using System;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    public const int GunnerShots = 8, Gunner = 9, EnemyShots = 10, Enemies = 11;

    public static GameObject Go(string name, GameObject parent = null, bool active = true, string tag = null, int layer = 0)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        go.layer = layer;
        go.SetActive(active);
        return go;
    }

    public static GameObject At(this GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    /// <summary>A button with an image, and a label of the same name when label is given.</summary>
    public static Button Button(string name, GameObject parent, Action click, bool active = true, string label = null)
    {
        GameObject go = Go(name, parent, active);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        b.onClick.AddListener(click);
        if (label != null) Text(name, go, label);
        return b;
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    public static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    public static AudioSource Sound(string name, GameObject parent, float length, bool loop = false)
    {
        AudioSource s = Add<AudioSource>(name, parent);
        s.clip = Clip(name, length);
        s.loop = loop;
        return s;
    }

    /// <summary>Die, Shoot and Reloading sources for a gunner or an enemy.</summary>
    public static SoundEnumDict Sounds(GameObject owner)
    {
        var dict = new SoundEnumDict();
        foreach (SoundType type in Enum.GetValues(typeof(SoundType)))
        {
            dict.keys.Add(type);
            dict.values.Add(Sound(type + "Sound", owner, 0.4f));
        }
        return dict;
    }

    public static GameObject Canvas()
    {
        GameObject canvas = Go("Canvas");
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        return canvas;
    }

    /// <summary>Every scene has a SaveData and a SoundsManager; their Awake keeps the first of each.</summary>
    public static void Common()
    {
        Add<SaveData>("SaveData");
        SoundsManager sounds = Add<SoundsManager>("SoundsManager");
        sounds.buttonAudioSource = Sound("ButtonSound", sounds.gameObject, 0.2f);
        sounds.buttonBuy = Sound("BuySound", sounds.gameObject, 0.5f);
        sounds.MainMenuSound = Sound("MenuMusic", sounds.gameObject, 60, true);
    }

    public static string Title(this Enum value)
    {
        string s = value.ToString();
        return char.ToUpper(s[0]) + s.Substring(1);
    }
}
