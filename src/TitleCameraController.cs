using UnityEngine;

public class TitleCameraController : MonoBehaviour
{
	const float rotateVelocity = 70.0f;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Orbits continuously at 70 degrees per second.
		GetComponent<MoveTargetCamera>().directionDeg += Time.deltaTime * rotateVelocity;
	}
}
