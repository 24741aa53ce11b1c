/*
 * Ties fading to this component's enabled state: enabling starts a fade-in and disabling starts a
 * fade-out, each lasting time seconds. When a fade completes, a FadeFinished message goes to the
 * object tagged GameController. The static accessors find or add the instance on the FadeCamera
 * singleton's object, so IsFadeIn toggles enabled and FadeTime edits time.
 */
using UnityEngine;

/// <summary>
/// デモシーン用フェード管理スクリプト
/// </summary>
[RequireComponent(typeof(FadeCamera))]
public class FadeSwitch : MonoBehaviour {

	[Range(0, 5)]
	public	float time	=	1;

	void OnEnable()
	{
		GetComponent<FadeCamera>().FadeIn(this.time, Finished);
	}
	void OnDisable()
	{
		GetComponent<FadeCamera>().FadeOut(this.time, Finished);
	}
	void Finished()
	{
		GameObject	o	=	GameObject.FindGameObjectWithTag("GameController");
		// DontRequireReceiver means that no error is raised when the tagged object has no
		// FadeFinished method.
		if (o != null)
			o.SendMessage("FadeFinished", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Adds a FadeSwitch on first access if none exists; on an active object, adding it enables it,
	/// so OnEnable starts a fade-in at once.
	/// </summary>
	static FadeSwitch Instance
	{
		get
		{
			FadeSwitch f = SingletonMonoBehaviour<FadeCamera>.Instance.GetComponent<FadeSwitch>();
			if (f == null)
				f	=	SingletonMonoBehaviour<FadeCamera>.Instance.gameObject.AddComponent<FadeSwitch>();
			return f;
		}
	}

	public static float FadeTime
	{
		get
		{
			return Instance.time;
		}
		set
		{
			Instance.time = value;
		}
	}

	public static bool IsFadeIn
	{
		get
		{
			return Instance.enabled;
		}
		set
		{
			Instance.enabled = value;
		}
	}
}
