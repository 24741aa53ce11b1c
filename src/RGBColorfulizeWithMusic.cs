/*
 * Steps a UI Text's color through red, green and blue each frame in which the Music timing
 * selected by switchTiming reports a change. Because colors change only at those points, they
 * follow the music rather than a fixed rate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// 音楽に同期して色を切り替えるTextスクリプト
// 音楽を切り替わるときに切り替えるので色ははっきり分かる
[RequireComponent(typeof(Text))]
public class RGBColorfulizeWithMusic : MonoBehaviour {
	/// <summary>
	/// Selects which Music check triggers a color step. All uses Music.IsNearChanged rather than a
	/// single boundary.
	/// </summary>
	public enum SwitchTiming{
		Section,
		Beat,
		Bar,
		All
	};
	public SwitchTiming switchTiming = SwitchTiming.Beat;//切り替えタイミング。デフォルトは拍

	private Text _text;
	private System.Collections.IEnumerator color_getter_;

	void Awake(){
		_text = GetComponent<Text>();
		color_getter_ = GetColor();
	}

	void Start () {
	}

	void Update () {
		if(IsJust()){
			//let"s coloring
			color_getter_.MoveNext();
			_text.color = (Color)color_getter_.Current;
		}
			
	}
	
	/// <summary>
	/// Endless cycle, created once in Awake so each MoveNext continues where the last one stopped.
	/// </summary>
	IEnumerator GetColor (){
		while(true)
		{
			yield return Color.red;
			yield return Color.green;
			yield return Color.blue;
		}
	}

	// 切り替えタイミングになったかどうか
	bool IsJust(){
		switch(switchTiming){
			case SwitchTiming.Section:
				return Music.IsJustChangedSection(string.Empty);
			case SwitchTiming.Beat:
				return Music.IsJustChangedBeat();
			case SwitchTiming.Bar:
				return Music.IsJustChangedBar();
			case SwitchTiming.All:
				return Music.IsNearChanged;
		}
		// Reached only for a value outside the four members, and then no color step happens.
		return false;
	}
}
