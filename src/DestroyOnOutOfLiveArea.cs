/*
 * Destroys its own game object as soon as it is reported outside the live area.
 */
using UnityEngine;

public class DestroyOnOutOfLiveArea : OutOfLiveAreaDetecter
{
	public override void OutOfLiveArea(GameObject area)
	{
        Destroy(gameObject);
    }
}
