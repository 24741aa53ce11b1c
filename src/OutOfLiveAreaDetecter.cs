/*
 * Abstract MonoBehaviour base whose subclasses implement OutOfLiveArea, which receives a live area
 * GameObject.
 */
using UnityEngine;

public abstract class OutOfLiveAreaDetecter : MonoBehaviour
{
    abstract public void OutOfLiveArea(GameObject live_area);
}
