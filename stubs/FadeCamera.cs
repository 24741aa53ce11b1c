// Stand-in for the fade asset's camera effect: keeps the cover amount and the textures, draws nothing.
using UnityEngine;

/// <summary>
/// cover is 1 when the screen is fully covered and 0 when it is clear. It moves over game time,
/// and a new fade replaces a running one without calling the old action.
/// </summary>
public class FadeCamera : SingletonMonoBehaviour<FadeCamera>
{
    public float cover = 0.0f;
    public bool fading = false;
    public Texture2D texture;
    public Texture maskTexture;

    public void FadeIn(float time, System.Action action)
    {
        StartFade(1.0f, 0.0f, time, action);
    }

    public void FadeOut(float time, System.Action action)
    {
        StartFade(0.0f, 1.0f, time, action);
    }

    public void UpdateTexture(Texture2D texture)
    {
        this.texture = texture;
    }

    public void UpdateMaskTexture(Texture texture)
    {
        this.maskTexture = texture;
    }

    // Awake is SingletonMonoBehaviour's, which removes a second instance.
    void Start()
    {
        if (this == Instance)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    void Update()
    {
        if (!fading)
        {
            return;
        }
        float rate = Mathf.Clamp01((Time.time - fade_start_time_) / fade_time_);
        cover = Mathf.Lerp(fade_from_, fade_to_, rate);
        if (rate >= 1.0f)
        {
            FinishFade();
        }
    }

    void StartFade(float from, float to, float time, System.Action action)
    {
        fade_from_ = from;
        fade_to_ = to;
        fade_time_ = time;
        fade_start_time_ = Time.time;
        action_ = action;
        cover = from;
        fading = true;
        if (time <= 0)
        {
            FinishFade();
        }
    }

    void FinishFade()
    {
        cover = fade_to_;
        fading = false;
        // Cleared before the call, so the action may start the next fade.
        var action = action_;
        action_ = null;
        if (action != null)
        {
            action();
        }
    }

    float fade_from_ = 0.0f;
    float fade_to_ = 0.0f;
    float fade_time_ = 0.0f;
    float fade_start_time_ = 0.0f;
    System.Action action_ = null;
}
