/*
 * Finds a component on the object, falling back to its parents and then to its children when none
 * is found.
 */
using UnityEngine;

public static class Utility
{
	public static T GetComponentInAll<T>(this GameObject game_object) where T : class
	{
		T ret = game_object.GetComponent<T>();
		if(ret == null)
		{
			ret = game_object.GetComponentInParent<T>();
			if(ret == null)
			{
				ret = game_object.GetComponentInChildren<T>();
			}
		}
		return ret;
	}
}
