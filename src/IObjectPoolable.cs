/*
 * Interface for objects that receive a callback when placed into the scene and when collected from
 * it.
 */
using UnityEngine;

public interface IObjectPoolable
{
    void OnPutToScene();
    void OnCollectFromScene();
}
