/*
 * Cycles a list of colors through a subclass-supplied SetColor, stepping one entry each time the
 * chosen timing fires. Update asks IsJust whether to switch, then applies the current color and
 * wraps the index after the last one. Custom timing uses a fixed period, while the other modes
 * return Music's change queries.
 */
using UnityEngine;
using System.Collections.Generic;

// スイッチさせるのはSpriteかLightかMaterialのcolor要素限定
public abstract class ColorSwicher : MonoBehaviour {
	public double switch_frequency = 1.0; // switchTiming が Custom の際に使用.
	public enum SwitchTiming {Custom, MusicSection, MusicBeat, MusicBar, MusicAll}
	public SwitchTiming switchTiming;
	public List<Color> colors; // スイッチさせる色
	
	private double last_color_switch_time_;// 前回色が変わった時間
	private int current_color_index_; // 今n番目の色～みたいな 0から
	
	protected abstract void SetColor(Color color);
	
	private void Update() {
		if(colors.Count == 0) {
			return;
		}
		// スイッチさせるタイミングならスイッチさせる
		if(this.IsJust()) {
			// The color is applied before the post-increment, so with three colors the indices
			// used run 0, 1, 2, 0.
			SetColor(colors[current_color_index_++]);
			if(current_color_index_ >= colors.Count) {
				current_color_index_ = 0;
			}
		}
	}
	
	bool IsJust() {
		switch(switchTiming) {
			case SwitchTiming.Custom:
				// The period is 1 / switch_frequency, so at 2.0 a switch fires once more than 0.5
				// seconds have passed since the last one.
				if(Time.time - last_color_switch_time_ > 1.0 / this.switch_frequency) {
					last_color_switch_time_ = Time.time;
					return true;
				}
				else {
					return false;
				}
			case SwitchTiming.MusicSection:
				return Music.IsJustChangedSection(string.Empty);
			case SwitchTiming.MusicBeat:
				return Music.IsJustChangedBeat();
			case SwitchTiming.MusicBar:
				return Music.IsJustChangedBar();
			case SwitchTiming.MusicAll:
				return Music.IsJustChanged;
			default:
				return false;
		}
	}
}
