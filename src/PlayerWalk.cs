/*
 * Steers a 2D body from axis input tank-style. Horizontal input turns the heading and vertical
 * input sets forward or backward speed. FixedUpdate applies these as velocity, and Update rotates
 * the sprite to match.
 */
using UnityEngine;

public class PlayerWalk : MonoBehaviour {

	const float speed = 5.0f;     // 移動速度
	const float rota_speed = 90.0f; // 回転速度
	Rigidbody2D my_rigidbody_2d_;    // オブジェクトに付いているRigidBody2Dへのキャッシュ
	double move_dir_deg    = 0.0f; // 移動方向
	double move_speed_    = 0.0f; // 移動速度

	public void InputAxis(float horizontal, float vertical)
	{
		// Positive horizontal input decreases the angle, turning clockwise at up to 90 degrees per
		// second. A negative vertical value gives negative speed, which moves the body backward
		// along the heading.
		move_dir_deg -= horizontal * rota_speed * Time.deltaTime;
		move_speed_ = vertical * speed;
	}
	void Start () {        
		my_rigidbody_2d_ = GetComponent<Rigidbody2D>();   // RigidBody2Dのキャッシュを取得
	}
	
	void Update () {
		// Spriteを移動方向に向ける
		AdjustTransformRotation();
	}
	void FixedUpdate()
	{
		float dir = (float)move_dir_deg * Mathf.Deg2Rad;
		my_rigidbody_2d_.velocity = new Vector2(Mathf.Cos(dir), Mathf.Sin(dir)) * (float)move_speed_;
		// 回転は止める
		my_rigidbody_2d_.angularVelocity = 0f;

	}
	void AdjustTransformRotation()
	{
		Vector3 rotateion = transform.localRotation.eulerAngles;
		transform.localRotation = Quaternion.Euler(rotateion.x, rotateion.y, (float)move_dir_deg);
	}

}
