/*
 * Cycles a UI Text's color through red, green and blue, taking one step each time at least
 * 1/frequency seconds have passed since the last step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// Textを時間経過で色をRGBに変化させるスクリプト
[RequireComponent(typeof(Text))]
public class RGBColorfulize : MonoBehaviour {
	public float frequency = 1.0f; //色を変える間隔、Hz単位
	
	private float last_color_switch_time_;
	private Text _text;
	private System.Collections.IEnumerator color_getter_;
	
	void Awake(){
		_text = GetComponent<Text>();
		color_getter_ = GetColor();
	}
	
	void Start () {
	}

	void Update () {
		// last_color_switch_time_ starts at 0, so with frequency 2 the first step comes at 0.5 s
		// and the Text keeps its own color until then.
		if(Time.time - last_color_switch_time_ >= 1.0 / frequency)
		{
			color_getter_.MoveNext();
			_text.color = (Color)color_getter_.Current;
			last_color_switch_time_ = Time.time;
		}
	}
	
	/// <summary>
	/// Endless iterator, created once in Awake so each MoveNext continues the cycle.
	/// </summary>
	IEnumerator GetColor (){
		while(true)
		{
			yield return Color.red;
			yield return Color.green;
			yield return Color.blue;
		}
	}
}
