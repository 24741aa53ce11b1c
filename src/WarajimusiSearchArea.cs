/*
 * A trigger area that tracks at most one dangomusi at a time and reports when it becomes noticed
 * or lost. Noticing requires the dangomusi to be unrounded: rounding counts as losing it and
 * unrounding as finding it again, each shown with an emotion icon. Each find multiplies the
 * CircleCollider2D radius by sensitive_search_ratio and each loss divides it back, so the area
 * stays enlarged exactly while the tracked dangomusi is unrounded.
 */
using UnityEngine;

public class WarajimusiSearchArea : MonoBehaviour
{
    public EmotionIcon emotion_icon;
    /// <summary>
    /// While this is set, other dangomusi entering the area are ignored.
    /// </summary>
    DangomusiController found_dangomusi_;
    public float sensitive_search_ratio = 2.0f;//だんごむしを見つけている間、検知範囲を広げる倍率
    double emotion_icon_show_time = 1.0;

    public event FindDangomusiEventHandler OnFindDangomusi;
    public event VoidEventHandler OnLostDangomusi;

	// Use this for initialization
	void Start ()
    {
    }
	
	// Update is called once per frame
	void Update () 
    {

	}
    void OnDestroy()
    {
        // Detaches the handlers so the controller no longer calls into this destroyed component.
        if( found_dangomusi_ != null )
        {
            found_dangomusi_.OnRounded -= OnFoundDangomusiRounded;
            found_dangomusi_.OnUnrounded -= OnFoundDangomusiUnrounded;
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if( found_dangomusi_ != null )
        {
            return;
        }
        // Searches the collider's object and its parents, so a child collider of a dangomusi also
        // counts.
        DangomusiController dangomusi = c.gameObject.GetComponentInParent<DangomusiController>();

        
        if (dangomusi != null)
        {
            found_dangomusi_ = dangomusi;
            dangomusi.OnUnrounded += OnFoundDangomusiUnrounded;
            dangomusi.OnRounded += OnFoundDangomusiRounded;

            // A rounded dangomusi is tracked but not reported: no icon, event or radius change
            // until it unrounds.
            if(dangomusi.is_rounded)
            {
            }
            else
            {
                emotion_icon.ShowIcon(EmotionIcon.Emotion.Surprised, emotion_icon_show_time);
                FindDangomusiProc(dangomusi.gameObject);
            }
        } 

    }

    void OnTriggerExit2D(Collider2D c)
    {
        if( found_dangomusi_ == null )
        {
            return;
        }

        DangomusiController dangomusi = c.gameObject.GetComponentInParent<DangomusiController>();
        // Ignores exits from other colliders, including other dangomusi that entered while one was
        // already tracked.
        if( found_dangomusi_ != dangomusi )
        {
            return;
        }

        if (dangomusi != null)
        {
            dangomusi.OnUnrounded -= OnFoundDangomusiUnrounded;
            dangomusi.OnRounded -= OnFoundDangomusiRounded;

            // Only an unrounded exit shrinks the radius; for a rounded one, FindDangomusiProc
            // either never ran or was already undone on rounding.
            if (dangomusi.is_rounded)
            {
                
            }
            else
            {
                //検知圏外から出た
                LostDangomusiProc();
            }

            found_dangomusi_ = null;
        }
    }

    void LostDangomusiProc()
    {
        if (OnLostDangomusi != null)
        {
            OnLostDangomusi();
        }
        // Undoes FindDangomusiProc: with ratio 2, a radius of 1.5 becomes 3 on find and 1.5 again
        // on loss.
        GetComponent<CircleCollider2D>().radius /= sensitive_search_ratio;
    }

    void FindDangomusiProc(GameObject dangomusi)
    {
        if (OnFindDangomusi != null)
        {
            OnFindDangomusi(dangomusi);
        }

        GetComponent<CircleCollider2D>().radius *= sensitive_search_ratio;
    }

    void OnFoundDangomusiRounded()
    {
        emotion_icon.ShowIcon(EmotionIcon.Emotion.Wonder, emotion_icon_show_time);
        LostDangomusiProc();
    }
    void OnFoundDangomusiUnrounded()
    {
        emotion_icon.ShowIcon(EmotionIcon.Emotion.SuperSurprised, emotion_icon_show_time);
        // found_dangomusi_ is non-null here because these handlers are attached only while it is
        // set.
        FindDangomusiProc(found_dangomusi_.gameObject);
    }
}
