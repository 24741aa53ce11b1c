/*
 * Holds a prefab reference and a reserve count that are set in the inspector.
 */
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
	public GameObject poolingObjectPrefab;
	public int maxReserveObjectCount = 1;
}
