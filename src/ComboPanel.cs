/*
 * Shows a combo count and bonus multiplier, then fades both texts out over one second when the
 * combo ends. SetCombo activates the panel, cancels any running fade, restores full opacity and
 * raises a flag so the next Update rewrites the texts. StopCombo starts CloseProc, which lowers
 * alpha each frame and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ComboPanel : MonoBehaviour {
	public Text comboText;
	public Text bonusText;
	
	ulong combo_count_;//コンボ数
	string combo_bonus_string_ = string.Empty;
	bool is_combo_updated_ = true;

	public void SetCombo(ulong combo_count, string combo_bonus_string) {
		this.gameObject.SetActive(true);
		
		combo_count_ = combo_count;
		combo_bonus_string_ = combo_bonus_string;
		is_combo_updated_ = true;
		// Stopping by name matches the string-started coroutine, so a new combo arriving mid-fade
		// cancels the fade.
		this.StopCoroutine("CloseProc");
		this.ChangeEachTextColorAlpha(1);
	}
	
	public void StopCombo() {
		// An inactive object cannot run coroutines, and it is already hidden.
		if(!this.gameObject.activeSelf) {
			return;
		}
		
		this.StartCoroutine("CloseProc");
	}
	
	void Start() {
		this.gameObject.SetActive(false);
	}
	
	void Update() {
		if (is_combo_updated_) {
			comboText.text = combo_count_ + "コンボ！";
			bonusText.text = "ボーナス:" + combo_bonus_string_ + "倍";
			is_combo_updated_ = false;
		}
	}
	
	IEnumerator CloseProc() {
		// 1seconds
		float end_time = Time.time + 1f;
		// 色切り替え、パネルの非表示はともに1秒で行う
		while(end_time - Time.time > 0) {
			// rate falls from 1 toward 0, so half a second in, both texts sit at alpha 0.5.
			float rate = (end_time - Time.time) / 1f;
			ChangeEachTextColorAlpha(rate);
			yield return null;
		}
		ChangeEachTextColorAlpha(0);
		
		this.gameObject.SetActive(false);
		yield break;
	}
	
	void ChangeEachTextColorAlpha(float a) {
		Color col = comboText.color;
		col.a = a;
		comboText.color = col;
		
		col = bonusText.color;
		col.a = a;
		bonusText.color = col;
	}
}
