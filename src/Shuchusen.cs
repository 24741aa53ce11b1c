/*
 * While playing, toggles the object's scale between 1 and power in frame_cycycle-frame periods. It
 * deactivates the object once play_time_ seconds pass or Stop is called.
 */
using UnityEngine;

// 画面端から四角が縮する「集中線」エフェクト
public class Shuchusen : MonoBehaviour {
	public float power = 1.2f;
	public int frame_cycycle = 2;
	
	
	
	private bool is_playing_;
	private int frame_counter_;
	private float play_time_;
	private double effect_start_time_;

	void Awake () {
	}
	
	void Update () {
		if(is_playing_){
			if(Time.time-effect_start_time_ >= play_time_){
				Stop();
			}
			else{
				// With frame_cycycle 2, count 0 gives 0 < 1 and scale 1, while count 1 gives 1 < 1
				// false and scale power, so each lasts one frame.
				if(frame_counter_ % frame_cycycle < frame_cycycle/2){
					transform.localScale = new Vector2(1.0f, 1.0f);
				}
				else{
					transform.localScale = new Vector2(power, power);
				}
				frame_counter_++;
			}
		}
	}
	
	/// <summary>
	/// The large default acts as unlimited play time. frame_counter_ keeps counting across plays.
	/// </summary>
	public void Play(float play_time = 10000000){
		play_time_ = play_time;
		is_playing_ = true;
		effect_start_time_ = Time.time;
		gameObject.SetActive(true);
	}
	public void Stop(){
		is_playing_ = false;
		gameObject.SetActive(false);
	}
}
