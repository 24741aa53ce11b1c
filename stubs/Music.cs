// Stand-in for the music-timing library: counts units, beats, bars and sections from the BGM's play time.
using UnityEngine;

/// <summary>
/// Put on the BGM's object with its AudioSource. A unit is a quarter of a beat. The counts only
/// move while the AudioSource plays, so a paused BGM changes nothing.
/// </summary>
public class Music : MonoBehaviour
{
    public float tempo = 120.0f;
    public int beats_per_bar = 4;
    public int bars_per_section = 4;

    const int units_per_beat = 4;
    // IsNearChanged holds within this part of a unit on either side of a unit change.
    const double near_rate = 0.1;

    static Music current_;

    public static bool IsJustChanged
    {
        get { return current_ != null && current_.is_just_changed_unit_; }
    }

    public static bool IsNearChanged
    {
        get { return current_ != null && current_.is_near_changed_; }
    }

    public static bool IsJustChangedBeat()
    {
        return current_ != null && current_.is_just_changed_beat_;
    }

    public static bool IsJustChangedBar()
    {
        return current_ != null && current_.is_just_changed_bar_;
    }

    /// <summary>
    /// Sections have no names here, so only the empty name (any section) can match.
    /// </summary>
    public static bool IsJustChangedSection(string section_name)
    {
        return current_ != null && current_.is_just_changed_section_ && string.IsNullOrEmpty(section_name);
    }

    void Awake()
    {
        current_ = this;
        audio_source_ = GetComponent<AudioSource>();
    }

    void OnDestroy()
    {
        if (current_ == this)
        {
            current_ = null;
        }
    }

    void Update()
    {
        is_just_changed_unit_ = false;
        is_just_changed_beat_ = false;
        is_just_changed_bar_ = false;
        is_just_changed_section_ = false;
        is_near_changed_ = false;
        if (audio_source_ == null || !audio_source_.isPlaying || tempo <= 0 || beats_per_bar <= 0 || bars_per_section <= 0)
        {
            return;
        }

        double unit_length = 60.0 / tempo / units_per_beat;
        double time = audio_source_.time;
        int unit = (int)(time / unit_length);
        int beat = unit / units_per_beat;
        int bar = beat / beats_per_bar;
        int section = bar / bars_per_section;

        // Any difference counts, so a looping BGM that jumps back to 0 changes too.
        is_just_changed_unit_ = unit != unit_;
        is_just_changed_beat_ = beat != beat_;
        is_just_changed_bar_ = bar != bar_;
        is_just_changed_section_ = section != section_;
        unit_ = unit;
        beat_ = beat;
        bar_ = bar;
        section_ = section;

        double time_in_unit = time - unit * unit_length;
        double near_time = unit_length * near_rate;
        is_near_changed_ = time_in_unit < near_time || unit_length - time_in_unit < near_time;
    }

    AudioSource audio_source_;
    int unit_ = -1;
    int beat_ = -1;
    int bar_ = -1;
    int section_ = -1;
    bool is_just_changed_unit_ = false;
    bool is_just_changed_beat_ = false;
    bool is_just_changed_bar_ = false;
    bool is_just_changed_section_ = false;
    bool is_near_changed_ = false;
}
