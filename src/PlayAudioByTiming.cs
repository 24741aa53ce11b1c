/*
 * Plays the required AudioSource once, in Awake or in Start, depending on the timing field.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayAudioByTiming : MonoBehaviour {

	public enum Timing{Awake, Start};
	public Timing timing = Timing.Awake;

	// Use this for initialization
	void Awake ()
	{
		if(timing == Timing.Awake)
		{
			GetComponent<AudioSource>().Play();
		}
	}

	// Use this for initialization
	void Start ()
	{
		if(timing == Timing.Start)
		{
			GetComponent<AudioSource>().Play();
		}
	}
}
