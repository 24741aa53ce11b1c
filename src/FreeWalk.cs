/*
 * Wanders a 2D body in a loop of turning, idling, walking and idling again, using random speeds
 * and times set once in Start. WalkState and NoticeState change move_dir_deg and move_speed_.
 * FixedUpdate turns these into Rigidbody2D velocity, and Update turns the sprite to match.
 * OnNoticed swaps WalkState for NoticeState, which turns toward a target for 5 seconds and then
 * starts WalkState again.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody2D))]
public class FreeWalk : MonoBehaviour {

	const float max_speed   = 6.0f;
	const float min_speed   = 2.0f;

	const float max_walk_time = 3.0f;
	const float min_walk_time = 1.0f;

	const float max_idol_time = 5.0f;
	const float min_idol_time = 1.0f;

	float speed_         = 0.0f;
	float walk_time_     = 0.0f;
	float idol_time_     = 0.0f;
	Rigidbody2D my_rigidbody_2d_;    // オブジェクトに付いているRigidBody2Dへのキャッシュ

	double move_dir_deg    = 0.0f; // 移動方向
	double move_speed_    = 0.0f; // 移動速度

	void Start () {        
		my_rigidbody_2d_ = GetComponent<Rigidbody2D>();   // RigidBody2Dのキャッシュを取得
		float child_scale = transform.localScale.x;
		// Speed and idle time scale with localScale.x, but walk time does not; at scale 0.5, speed
		// falls in 1 to 3.
		speed_ = Random.Range(min_speed, max_speed) * child_scale;
		walk_time_ = Random.Range(min_walk_time, max_walk_time);
		idol_time_ = Random.Range(min_idol_time, max_idol_time) * child_scale;
		StartCoroutine("WalkState");
	}
	
	void Update () {
		// Spriteを移動方向に向ける
		AdjustTransformRotation();
	}

	void FixedUpdate()
	{
		// An angle of 0 degrees points along +x, and angles grow counterclockwise; the heading is
		// held in degrees and converted each physics step.
		float dir = (float)move_dir_deg * Mathf.Deg2Rad;
		my_rigidbody_2d_.velocity = new Vector2(Mathf.Cos(dir), Mathf.Sin(dir)) * (float)move_speed_;
		// 回転は止める
		my_rigidbody_2d_.angularVelocity = 0f;
	
	}
	IEnumerator WalkState()
	{
		while (true) {
			float cd_time = Random.Range (0.0f, 2.0f);
			float st = Time.time;
			// Random.Range with ints excludes the upper bound, so this gives 0 or 1, which maps to
			// -1 or +1, the turn sense.
			float cd_dir = Random.Range(0, 2) * 2 - 1;
			while (Time.time - st < cd_time) {
				// Turns at 90 degrees per second for 0 to 2 seconds. move_speed_ is left
				// unchanged, and every path into this loop leaves it at 0.
				move_dir_deg += 90.0f * cd_dir * Time.deltaTime;
				yield return null;
			}

			move_speed_ = 0.0;
			st = Time.time;
			while (Time.time - st < idol_time_ / 2) {
				yield return null;
			}
			move_speed_ = speed_;
			st = Time.time;
			while (Time.time - st < walk_time_) {
				yield return null;
			}
			move_speed_ = 0.0;
			st = Time.time;
			while (Time.time - st < idol_time_ / 2) {
				yield return null;
			}
		}
	}
	

	
	void AdjustTransformRotation()
	{
		Vector3 rotateion = transform.localRotation.eulerAngles;
		transform.localRotation = Quaternion.Euler(rotateion.x, rotateion.y, (float)move_dir_deg);
	}
	/// <summary>
	/// Acts only while enabled. Both coroutines were started by name, so stopping them by name
	/// works, and a repeated notice restarts the 5-second turn toward the new target.
	/// </summary>
	void OnNoticed(GameObject game_object)
	{
		if (enabled) {
			StopCoroutine ("WalkState");
			StopCoroutine ("NoticeState");						
			StartCoroutine ("NoticeState", game_object);
		}
	}
	IEnumerator NoticeState(GameObject target)
	{

		move_speed_ = 0.0;
		float st = Time.time;
		while (Time.time - st < 5.0f) {
			Vector2 pos_dif = target.transform.position - transform.position;
			float target_dir = Mathf.Atan2 (pos_dif.y, pos_dif.x) * Mathf.Rad2Deg;
			double current_dir = move_dir_deg;
			// Reduces the difference to the range -180 up to 180 so the turn takes the short way.
			// Current 350 and target 10 give -340, then 20, so it turns +. Current 20 and target
			// 10 give 350, then -10, so it turns -.
			double dir_dif = target_dir - current_dir ;
			while (dir_dif < 0.0) {
				dir_dif += 360.0;
			}
			dir_dif %= 360.0;
			if (dir_dif >= 180.0)
				dir_dif -= 360.0;
			bool rotate_dir = 0.0 < dir_dif ? true : false;
			double delta_dir = 250.0f * (rotate_dir ? 1 : -1) * Time.deltaTime;
			// Snaps to the target once the remaining gap fits within one step of 250 degrees per
			// second, which keeps it from oscillating past the target.
			if (System.Math.Abs (dir_dif) <= System.Math.Abs (delta_dir))
				move_dir_deg = target_dir;
			else
				move_dir_deg += delta_dir;
			yield return null;
		}
		// The heading resumes from where the notice left it, and speed is still 0.
		StartCoroutine ("WalkState");
	}
	

}
