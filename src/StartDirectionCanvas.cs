/*
 * Drives a start-up canvas by showing and hiding a black panel and indexed text effects. Callers
 * choose each text's string, colour and best-fit sizing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StartDirectionCanvas : MonoBehaviour {

	public GameObject blackPanel;
	public List<Text> effectTexts = new List<Text>();

	public void ShowBlackPanel()
	{
		blackPanel.SetActive (true);
	}
	public void CloseBlackPanel()
	{
		blackPanel.SetActive (false);
	}
	/// <summary>
	/// idx indexes effectTexts. A true biggest turns on best-fit resizing, and false turns it off.
	/// </summary>
	public void ShowTextEffect(int idx, string str, bool biggest)
	{
		effectTexts [idx].text = str;
		effectTexts [idx].resizeTextForBestFit = biggest;
		effectTexts [idx].gameObject.SetActive (true);

	}
	public void EraseTextEffect(int idx)
	{
		effectTexts [idx].gameObject.SetActive (false);
	}
	public void SetTextEffectColor(int idx, Color color)
	{
		effectTexts [idx].color = color;
	}

	void Start () {
	
	}
	void Update () {
	
	}
}
