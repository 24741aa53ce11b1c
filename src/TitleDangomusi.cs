/*
 * Gives each title dangomusi two random, coroutine-driven behaviors. On a collision it may roll
 * up, using a chance drawn once in Start. Rolling up sets the Animator's is_round flag, disables
 * FreeWalk and stops DappiProc for a random 1 to 10 seconds, then restores all three. DappiProc
 * rolls once a second for a rare event that shakes the body for 5 seconds, then spawns karaPrefab
 * at its pose and scale. is_round_ and is_roundable_ keep the two behaviors from overlapping.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[RequireComponent (typeof (FreeWalk), typeof(Animator))]
public class TitleDangomusi : MonoBehaviour
{
	public GameObject karaPrefab;
	public AudioSource buruburuSE;
	
	const float max_marumari_rate = 0.2f;
	const float med_marumari_rate = 0.02f;
	const float min_marumari_rate = 0.001f;
	const float max_marumari_time = 10.0f;
	const float min_marumari_time = 1.0f;
	const float dappi_rate_per_sec = 0.001f;
	const float vibration_power_at_dappi = 0.1f;
	const float vibration_time_at_dappi = 5f;
	
	Func<float,float> bc;
	float marumariTime;
	float marumariRate;
	bool is_round_ = false;
	
	bool is_roundable_ = true;

	// Use this for initialization
	void Start ()
	{
		marumariTime = UnityEngine.Random.Range(min_marumari_time,max_marumari_time);
		// The curve gives min at 0, med at 0.5 and max at 1. The exponent is chosen so that 0.5
		// raised to it equals (0.02−0.001)/(0.2−0.001), which is about 3.4, so most dangomusi get
		// a low rate.
		bc = (float x) => {return min_marumari_rate + Mathf.Pow(x, Mathf.Log((med_marumari_rate-min_marumari_rate)/(max_marumari_rate-min_marumari_rate),0.5f)) * (max_marumari_rate-min_marumari_rate);};
		marumariRate = bc(UnityEngine.Random.Range(0f, 1f));
		// Pitch scales with the square root of world scale, while the body sounds below use the
		// inverse: scale 4 gives ×2 here and 0.5 there.
		buruburuSE.pitch *= Mathf.Pow(transform.lossyScale.x, 0.5f);
		StartCoroutine("DappiProc");
	}
	
	void OnDestroy()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnCollisionEnter2D()
	{
		if(is_round_ || !is_roundable_)
		{
			return;
		}
		
		float rand = UnityEngine.Random.Range(0f, 1f);
		if(rand < marumariRate)
		{
			StartCoroutine("MarumaruProc");
		}
	}
	
	IEnumerator MarumaruProc()
	{
		is_round_ = true;
		// Stopped by the same name it was started with, so no shake can begin while rolled up.
		StopCoroutine("DappiProc");
		GetComponent<Animator>().SetBool("is_round", true);
		GetComponent<FreeWalk>().enabled = false;
		yield return null;
		AudioSource audio = transform.FindChild("RoundBody").GetComponent<AudioSource>();
		audio.pitch = 1.0f / Mathf.Pow(transform.localScale.x, 0.5f);
		audio.Play();
		float st = Time.time;
		while(Time.time - st < marumariTime)
		{
			yield return null;
		}
		
		GetComponent<Animator>().SetBool("is_round",false);
		yield return null;
		is_round_ = false;
		GetComponent<FreeWalk>().enabled = true;
		audio = transform.FindChild("NormlBody").GetComponent<AudioSource>();
		audio.pitch = 1.0f / Mathf.Pow(transform.localScale.x, 0.5f);
		audio.Play();
		StartCoroutine("DappiProc");
	}
	
	IEnumerator DappiProc()
	{
		while(true)
		{
			float st = Time.time;
			while(Time.time - st < 1f)
			{
				yield return null;
			}
			
			// With 0.001 per one-second roll, the event happens about once every 1000 seconds per
			// dangomusi.
			if(UnityEngine.Random.Range(0f,1f) < dappi_rate_per_sec)
			{
				GetComponent<FreeWalk>().enabled = false;
				is_roundable_ = false;
				buruburuSE.Play();
				st = Time.time;
				Vector2 pos_buf = transform.position;
				while(Time.time - st < vibration_time_at_dappi)
				{
					// The shake offset is scaled by world scale, so larger bodies shake farther.
					transform.position = pos_buf + new Vector2(UnityEngine.Random.Range(-1f,1f),UnityEngine.Random.Range(-1f,1f))*vibration_power_at_dappi*transform.lossyScale.x;
					yield return null;
				}
				transform.position = pos_buf;
				GameObject kara = (GameObject)Instantiate(karaPrefab, transform.position, transform.rotation);
				kara.GetComponent<AudioSource>().pitch = 1.0f / Mathf.Pow(transform.localScale.x, 0.5f);
				kara.transform.localScale = transform.localScale;
				buruburuSE.Stop();
				GetComponent<FreeWalk>().enabled = true;
				is_roundable_ = true;
			}
			yield return null;
		}
	}
}
