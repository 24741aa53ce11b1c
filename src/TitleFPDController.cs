/*
 * Each X press activates noticer for one frame and plays noticeSE; restarting the coroutine by
 * name stops an earlier hide from overlapping.
 */
using UnityEngine;
using System.Collections;

public class TitleFPDController : MonoBehaviour
{
	public GameObject noticer;
	public AudioSource noticeSE;

	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.X))
		{
			StopCoroutine("InvalidateProc");
			noticer.SetActive(true);
			StartCoroutine("InvalidateProc");
			noticeSE.Play();
		}
	}
	
	IEnumerator InvalidateProc()
	{
		yield return null;
		noticer.SetActive(false);
	}
}
