/*
 * Moves a 2D body with a hand-driven state machine. Walk and Idol alternate, each run by an
 * IEnumerator that Update advances once per frame until it ends. The search area's find event
 * switches to Surprising, a short hop along z, and then to RunAway at full speed away from the
 * found dangomusi; the lost event returns to Idol. FixedUpdate turns move_dir_deg and move_speed_
 * into velocity.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Rigidbody2D))]
public class WarajimushiController : MonoBehaviour
{
	public double speed = 1;
	public bool smart_runaway = false;
	public WarajimusiSearchArea search_area;
	Rigidbody2D my_rigidbody_;

	double move_dir_deg;
	double move_speed_;

	public double surprise_time = 0.3;
	public float idol_time = 2f;
	public float walk_time = 3f;

	enum State
	{
		RunAway,
		Idol,
		Walk,
		Surprising,
	}
	State state_;

	IEnumerator state_iterator_;
	Transform dangomusi_transform_;
	float position_z;

	void Awake()
	{
		my_rigidbody_ = GetComponent<Rigidbody2D>();
		search_area.OnFindDangomusi += OnDangomusiFind;
		search_area.OnLostDangomusi += OnDangomusiLost;
	}

	// Use this for initialization
	void Start ()
	{
		// This is the baseline z that ChangeState and the hop restore.
		position_z = transform.position.z;
		ChangeState(State.Walk);
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(state_)
		{
		case State.Idol:
			if(!state_iterator_.MoveNext())
			{
				ChangeState(State.Walk);
			}
			break;
		case State.Walk:
			if(!state_iterator_.MoveNext())
			{
				ChangeState(State.Idol);
			}
			break;
		case State.RunAway:
			// Without smart_runaway, the direction chosen on entering RunAway is kept even if the
			// dangomusi moves.
			if(smart_runaway)
			{
				var vec = (Vector2)(dangomusi_transform_.transform.position - transform.position);
				// Adding 180 points away from the target.
				move_dir_deg = Mathf.Atan2(vec.y, vec.x)*Mathf.Rad2Deg + 180f;
				move_speed_ = speed;
			}
			break;
		case State.Surprising:
			if(!state_iterator_.MoveNext())
			{
				ChangeState(State.RunAway);
			}
			break;
		default:
			break;
		}
		AdjustTransformRotation();
	}

	void FixedUpdate()
	{
		float rad = (float)move_dir_deg * Mathf.Deg2Rad;
		// Velocity is rebuilt every physics step and spin is zeroed, so facing comes only from
		// AdjustTransformRotation.
		my_rigidbody_.velocity = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * (float)move_speed_;
		my_rigidbody_.angularVelocity = 0;
	}

	void OnDangomusiFind(GameObject dangomusi)
	{
		dangomusi_transform_ = dangomusi.transform;
		ChangeState(State.Surprising);
	}

	void OnDangomusiLost()
	{
		ChangeState(State.Idol);
	}
	
	void ChangeState(State state)
	{
		switch(state)
		{
		case State.RunAway:
			// Needs dangomusi_transform_ set, which OnDangomusiFind does before Surprising leads
			// here.
			var vec = (Vector2)(dangomusi_transform_.transform.position - transform.position);
			// A target straight to the right (vec 1,0) gives 0 + 180 = 180 degrees, so the body
			// heads left.
			move_dir_deg = Mathf.Atan2(vec.y, vec.x)*Mathf.Rad2Deg + 180f;
			move_speed_ = speed;
			break;
		case State.Idol:
			state_iterator_ = IdolState();
			break;
		case State.Walk:
			state_iterator_ = WalkState();
			break;
		case State.Surprising:
			state_iterator_ = SurpriseBehave();
			break;
		default:
			break;
		}
		state_ = state;
		// Every transition snaps z back to the baseline, which ends any hop partway through.
		transform.position = new Vector3(transform.position.x, transform.position.y, position_z);
	}

	IEnumerator IdolState()
	{
		float st = Time.time;
		// The body runs on the first MoveNext in Update, not when ChangeState creates the
		// iterator.
		move_speed_ = 0d;
		yield return null;
		
		while(Time.time - st < idol_time)
		{
			yield return null;
		}
		yield break;
	}

	IEnumerator WalkState()
	{
		// The int overload gives whole degrees from 0 to 359; walking uses one seventh of speed.
		move_dir_deg = Random.Range(0, 360);
		move_speed_ = speed / 7d;
		float st = Time.time;
		yield return null;
		
		while(Time.time - st < walk_time)
		{
			yield return null;
		}
		yield break;
	}

	IEnumerator SurpriseBehave()
	{
		double start_time = Time.time;
		transform.position = new Vector3(transform.position.x, transform.position.y, position_z);
		move_speed_ = 0d;
		// The parabola is 0 at x=0 and x=1 and peaks at 1 at x=0.5. Doubled below, it lifts the
		// body 2 units toward negative z halfway through surprise_time.
		System.Func<double, double> func = (double x)=>{return -4f*Mathf.Pow((float)(x-0.5), 2f) + 1;};
		yield return null;
		
		while(Time.time - start_time < surprise_time)
		{
			double height = func((Time.time - start_time)/surprise_time)*2;
			transform.position = new Vector3(transform.position.x, transform.position.y, position_z-(float)height);
			yield return null;
		}
		transform.position = new Vector3(transform.position.x, transform.position.y, position_z);
		
		yield break;
	}

	void AdjustTransformRotation()
	{
		var rot = transform.localRotation.eulerAngles;
		transform.localRotation = Quaternion.Euler(rot.x, rot.y, (float)move_dir_deg);
	}
}
