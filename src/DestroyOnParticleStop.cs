/*
 * Destroys the object once its particle system has no live particles, checking every frame after a
 * half-second delay.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class DestroyOnParticleStop : MonoBehaviour
{
    private ParticleSystem _particleSystem;

    private void Awake()
    {
        _particleSystem = GetComponent<ParticleSystem>();
        StartCoroutine("Proc");
    }

    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator Proc()
    {
        // Without the delay, a system that has not emitted yet would read zero particles and be
        // destroyed at once.
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            if (_particleSystem.particleCount == 0)
            {
                Destroy(gameObject);
            }
            yield return null;
        }
    }
}
