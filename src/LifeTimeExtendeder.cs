using UnityEngine;

/// <summary>
/// Seconds of life time the pill bug gets when it destroys this object.
/// </summary>
public class LifeTimeExtendeder : MonoBehaviour
{
    public float extend_life_time = 1.0f;
}
