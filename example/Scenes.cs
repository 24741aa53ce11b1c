// The game's scenes, built in code from the game's own classes: what each scene file would hold.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// These are the names the command line accepts; Register also adds "tutorial" and "credit".
    /// </summary>
    public static readonly string[] Names = { "title", "main", "fade", "test" };

    public static void Register()
    {
        Host.RegisterScene("title", Title);
        Host.RegisterScene("tutorial", Tutorial);
        Host.RegisterScene("credit", Credit);
        Host.RegisterScene("main", Main);
        Host.RegisterScene("fade", Fade);
        Host.RegisterScene("test", Test);
    }

    /// <summary>
    /// SetParent with false keeps local values, and the local position is then set, so x and y are
    /// relative to the parent. z is always 0.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Silent mono clip at 44100 Hz with 44100 x seconds samples, so 0.5 seconds gives 22050. The
    /// cast to int truncates.
    /// </summary>
    static AudioSource Sound(GameObject go, string clip, float seconds = 1, bool loop = false)
    {
        var a = go.AddComponent<AudioSource>();
        a.clip = AudioClip.Create(clip, (int)(44100 * seconds), 1, 44100, false);
        a.loop = loop;
        return a;
    }

    static Text UIText(string name, string text, GameObject parent = null)
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Used by the main, title and fade scenes; it returns the object so Fade can add FadeSwitch to
    /// it.
    /// </summary>
    static GameObject FadeCameraObj()
    {
        var go = Obj("FadeCamera");
        go.AddComponent<Camera>();
        go.AddComponent<FadeCamera>();
        return go;
    }
}
