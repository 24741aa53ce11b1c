/*
 * Turns the object about its own position around axis by rotate_velocity_deg degrees each frame,
 * with no deltaTime scaling.
 */
using UnityEngine;

// 一つの軸だけ回転させるクラス
public class Rotater : MonoBehaviour {	
	public Vector3 axis;
	public float rotate_velocity_deg;
	
	void Start () {
	}

	void Update () {
		transform.RotateAround( transform.position, axis, rotate_velocity_deg );
	}
}
