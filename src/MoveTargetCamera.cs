/*
 * Places the camera at an offset from a target and aims at it, optionally blending in from its
 * previous pose. CalculatePurposePosition builds the offset from forward, up, radius, height and a
 * turn about up, in world axes or the target's local axes. Update moves the camera to that point
 * and calls LookAt. Startinterpolation snapshots the current position and up axis so that Update
 * blends linearly from them over the given time.
 */
using UnityEngine;

public class MoveTargetCamera : MonoBehaviour {
	public enum CameraSpace {
		Global,
		TargetLocal
	}
	
	public Transform target;
	public CameraSpace cameraSpace;
	public Vector3 standardUpAxis;
	public Vector3 standardForwardAxis;
	public float height;
	public float radius;
	public float directionDeg;
	
	private Vector3 position_buffer_;
	private Vector3 standardUpAxisBuffer_;
	private float interpolate_time_;
	private float start_interpolate_time_;
	private bool is_interpolating_;
	
	// time はかかる時間
	public void Startinterpolation(float time) {
		position_buffer_ = transform.position;
		standardUpAxisBuffer_ = standardUpAxis;
		interpolate_time_ = time;
		start_interpolate_time_ = Time.time;
		is_interpolating_ = true;
	}
	
	void Update() {
		Vector3 purposeUpAxis =
			cameraSpace == CameraSpace.TargetLocal
				? (Vector3)(target.localToWorldMatrix * standardUpAxis).normalized
				: standardUpAxis;
		// 目的位置を計算
		Vector3 purposePosition = CalculatePurposePosition();
		
		// 補間が終わる時間になったら設定された値をそのまま使用するよう
		if(Time.time - start_interpolate_time_ > interpolate_time_) {
			is_interpolating_ = false;
		}
		
		// 補間してたら適切に補間する
		Vector3 up, position;
		if(is_interpolating_) {
			// rate runs from 0 to 1; with time 2 and 0.5 s elapsed, rate is 0.25, giving 75% of
			// the old pose and 25% of the target.
			float rate = (Time.time - start_interpolate_time_) / interpolate_time_;
			up = standardUpAxisBuffer_ * (1f-rate) + purposeUpAxis * rate;
			
			position = position_buffer_ * (1f-rate) + purposePosition * rate;
		}
		else {
			up = purposeUpAxis;
			position = purposePosition;
		}
		
		transform.position = position;
		transform.LookAt(target, up);
	}
	
	Vector3 CalculatePurposePosition() {
		Vector3 up =
			cameraSpace == CameraSpace.TargetLocal
				? (Vector3)(target.localToWorldMatrix * standardUpAxis).normalized
				: standardUpAxis;
		Vector3 forward =
			cameraSpace == CameraSpace.TargetLocal
				? (Vector3)(target.localToWorldMatrix * standardForwardAxis).normalized : standardForwardAxis;
		// forward * radius が基準向き方向向き
		Vector3 purposePosition = forward * radius + up * height;
		// up 軸周りに directionDeg だけ回転
		purposePosition = Quaternion.AngleAxis(directionDeg, up) * purposePosition;
		// ターゲット位置を足す
		// 回転してから足してもそのままだと位置変わっちゃう
		purposePosition += target.position;
		
		return purposePosition;
	}
}
