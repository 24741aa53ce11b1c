/*
 * Loads a text asset from Resources in Start and splits it at line breaks into copies of a Text
 * prefab, each parented here without keeping world position.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLoader : MonoBehaviour
{
	public Text uiTextPrefab;
	public string textFilePath = string.Empty;
	
	const int maxCharacterCountPerUIText = 2000;

	// Use this for initialization
	void Start ()
	{
		LoadText();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void LoadText()
	{
		TextAsset t_a = Resources.Load<TextAsset>(textFilePath);
		if(t_a == null)
		{
			Debug.Log("Failed to load \""+textFilePath+"\".");
			return;
		}
	
		string buff = string.Empty;
		string target_text = string.Empty;
		foreach(char c in t_a.text)
		{
			if(c == '\n')
			{
				// A chunk is flushed when adding the pending line would push its length past 2000;
				// otherwise the line is appended with a joining newline.
				if(target_text.Length + buff.Length > maxCharacterCountPerUIText)
				{
					CreateUIText(target_text);
					target_text = buff;
				}
				else
				{
					target_text += (target_text.Length > 0 ? "\n" : "") + buff;
				}
				buff = string.Empty;
			}
			else
			{
				buff += c;
			}
		}
		// The last line has no trailing newline to trigger a flush, so it is joined here.
		if(target_text.Length + buff.Length > 0)
		{
			CreateUIText(target_text.Length > 0 ? target_text + '\n' + buff : buff);
		}
	}
	
	void CreateUIText(string text)
	{
		Text text_obj = Instantiate(uiTextPrefab);
		text_obj.text = text;
		text_obj.transform.SetParent(transform, false);
	}
}
