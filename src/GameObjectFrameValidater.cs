/*
 * Each press of trigger_key activates target for one frame. The coroutine waits a frame and then
 * deactivates it, and a new press restarts that wait.
 */
using UnityEngine;
using System.Collections;

public class GameObjectFrameValidater : MonoBehaviour {

	public GameObject target;
	public KeyCode trigger_key;
	void Update () {
		if (Input.GetKeyDown (trigger_key)) {
			StopCoroutine("InvalidateProc");
			target.SetActive(true);
			StartCoroutine("InvalidateProc");
		}
	}
	IEnumerator InvalidateProc()
	{
		yield return null;
		target.SetActive (false);
	}
}
