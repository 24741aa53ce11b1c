/*
 * Shows a short text icon for an emotion and hides it again after a set time. ShowIcon sets the
 * text and style, records the time and activates the object. Update runs only while the object is
 * active and deactivates it once show_time seconds have passed.
 */
using UnityEngine;

public class EmotionIcon : MonoBehaviour
{
    public enum Emotion
    {
        Surprised,
        SuperSurprised,
        Wonder,
    }

    private TextMesh my_text_mesh_ = null;
    private double last_show_time_ = 0;
    private double show_time_ = 0;

    private void Awake()
    {
        my_text_mesh_ = GetComponent<TextMesh>();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // A new ShowIcon call during display restarts the timer, because last_show_time_ is
        // overwritten.
        if (Time.time - last_show_time_ > show_time_)
        {
            gameObject.SetActive(false);
        }
    }
    public void ShowIcon(Emotion emotion, double show_time)
    {
        switch (emotion)
        {
            case Emotion.Surprised:
                my_text_mesh_.text = "！";
                my_text_mesh_.fontStyle = FontStyle.Italic;
                break;
            case Emotion.SuperSurprised:
                my_text_mesh_.text = "！！";
                my_text_mesh_.fontStyle = FontStyle.Italic;
                break;
            case Emotion.Wonder:
                my_text_mesh_.text = "？";
                my_text_mesh_.fontStyle = FontStyle.Italic;
                break;
        }

        // Setting the object active makes Update run again, so the hide check resumes from this
        // time.
        last_show_time_ = Time.time;
        gameObject.SetActive(true);
        show_time_ = show_time;
    }
}
