/*
 * Destroys the object once survive_time seconds have passed since Start, first spawning
 * destroyEffectPrefab at the same position and rotation if one is set.
 */
using UnityEngine;

public class DestroyOnTime : MonoBehaviour
{
    public double survive_time = 1;
    public GameObject destroyEffectPrefab;

    private double start_time_;


    // Use this for initialization
    void Start()
    {
        start_time_ = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // The test is strictly greater: an object started at 3.0 with survive_time 1 goes on the
        // first frame after 4.0.
        if (Time.time - start_time_ > survive_time)
        {
            if (destroyEffectPrefab != null)
            {
                Instantiate(destroyEffectPrefab, transform.position, transform.rotation);
            }
            Destroy(gameObject);
        }
    }
}
