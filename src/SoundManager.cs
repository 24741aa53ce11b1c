/*
 * Pools audio players per sound. Awake wraps each entry of sounds in a SoundData, addressed by its
 * list index. Each play reuses a clone that is not playing or instantiates a new one under the
 * manager. Clear and OnDestroy destroy the clones.
 */
using UnityEngine;
using System.Collections.Generic;





/// <summary>
/// Empty marker attribute with no members.
/// </summary>
class SortingLayerAttribute : PropertyAttribute
{
}

class SoundManager : MonoBehaviour {

	public List<AudioSource> sounds = new List<AudioSource> ();
	List<SoundData> sound_datas_ = new List<SoundData> ();

	private class SoundData
	{
		AudioSource original_;
		SoundManager manager_;
		List<AudioSource> audios_ = new List<AudioSource> ();

		public SoundData(SoundManager m, AudioSource a)
		{
			original_ = a;
			manager_ = m;
		}

		public void Play(float delay)
		{
			AudioSource s = GetSource (); 
			s.PlayDelayed (delay);
		}

		/// <summary>
		/// Schedules num plays, each on its own source; interval 0.5, num 3 and delay 1 start them
		/// at 1, 1.5 and 2 seconds.
		/// </summary>
		public void PlayInterval(float interval, int num, float delay)
		{
			for (int i = 0;i < num; ++i) {
				AudioSource s = GetSource ();				
				s.PlayDelayed (delay + interval * i);
			}
		}

		public void StopAll()
		{
			foreach (var a in audios_) {
				a.Stop ();
			}
		}

		public void Clear()
		{
			foreach (var a in audios_) {
				Destroy (a.gameObject);
			}
			audios_.Clear ();
		}
		/// <summary>
		/// Returns the first pooled clone that is not playing; otherwise it clones the original
		/// source and keeps the new one in the pool.
		/// </summary>
		AudioSource GetSource()
		{
			foreach (var audio in audios_) {
				if (!audio.isPlaying) {					
					return audio;
				}
			}
			AudioSource ins = Instantiate (original_.gameObject).GetComponent<AudioSource> ();
			audios_.Add (ins);
			ins.transform.SetParent (manager_.transform);
			return ins;
		}

	}
	/// <summary>
	/// idx is the position in sounds; an index out of range throws from the list indexer.
	/// </summary>
	public void Play(int idx, float delay = 0f)
	{
		sound_datas_ [idx].Play (delay);
	}
	public void PlayInterval(int idx, float interval, int num, float delay = 0f)
	{
		sound_datas_ [idx].PlayInterval (interval, num, delay);
	}
	public void Stop(int idx)
	{
		sound_datas_ [idx].StopAll ();
	}
	public void StopAll()
	{
		foreach (var data in sound_datas_) {
			data.StopAll ();
		}
	}
	public void Clear()
	{
		foreach (var data in sound_datas_) {
			data.Clear ();
		}
	}

	void OnDestroy()
	{
		Clear ();
	}
	/// <summary>
	/// Must run before any Play call, since sound_datas_ starts empty.
	/// </summary>
	void Awake()
	{
		foreach (var a in sounds) {
			sound_datas_.Add (new SoundData (this, a));
		}
	}
}
