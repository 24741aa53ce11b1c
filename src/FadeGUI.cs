/*
 * Demo GUI that sets the FadeCamera singleton's mask texture at start. While no fade is running,
 * it draws a button that flips the fade direction and a 0–5 slider for fade time, both routed
 * through FadeSwitch's static properties.
 */
using UnityEngine;

/// <summary>
/// デモシーン用GUIスクリプト
/// </summary>
public class FadeGUI : MonoBehaviour {

	public Texture maskTexture;
	
	void Start ()
	{
		SingletonMonoBehaviour<FadeCamera>.Instance.UpdateMaskTexture(maskTexture);
	}
	
	void OnGUI()
	{
		if (!SingletonMonoBehaviour<FadeCamera>.Instance.fading)
		{
			if (GUILayout.Button("switch"))
			{
				FadeSwitch.IsFadeIn = !FadeSwitch.IsFadeIn;
			}
			FadeSwitch.FadeTime = GUILayout.HorizontalSlider(FadeSwitch.FadeTime, 0, 5, GUILayout.Width(300));
			GUILayout.Label("fade time:" + FadeSwitch.FadeTime);
		}
	}
	
    /// <summary>
    /// Logs when called. FadeSwitch sends a FadeFinished message to the object tagged
    /// GameController, which reaches this method if this component is on that object.
    /// </summary>
    void FadeFinished()
	{
		Debug.Log("finished");
	}
}
