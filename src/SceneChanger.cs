/*
 * Loads a scene behind a one-second fade-out, then fades back in, both through the shared
 * FadeCamera singleton.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour {
	public static void ChangeScene( string scene_name ){
		float time = 1.0f;
		SingletonMonoBehaviour<FadeCamera>.Instance.FadeOut( time, ()=>{
			SceneManager.LoadScene( scene_name );
			// FadeIn is requested in the same callback, right after LoadScene.
			SingletonMonoBehaviour<FadeCamera>.Instance.FadeIn( time, ()=>{} );
		});
	}
}
