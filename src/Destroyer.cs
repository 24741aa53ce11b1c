/*
 * Destroys the Destroyee objects it touches by collision or trigger unless no_destroy is set. It
 * follows destroyTransmitTarget links to the last Destroyee in the chain, destroys that one and
 * passes its game object to OnSomethingDestroyed.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public event GameObjectEventHandler OnSomethingDestroyed;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (no_destroy)
        {
            return;
        }

        var target = c.gameObject.GetComponent<Destroyee>();
        if (target)
        {
            // Walks the chain: if A points to B and B has no target, B is destroyed instead of A.
            for (/**/; target.destroyTransmitTarget; target = target.destroyTransmitTarget) ;

            target.Destroyed();
            if (OnSomethingDestroyed != null)
            {
                OnSomethingDestroyed(target.gameObject);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (no_destroy)
        {
            return;
        }
        var target = c.gameObject.GetComponent<Destroyee>();
        if (target)
        {
            for (/**/; target.destroyTransmitTarget; target = target.destroyTransmitTarget) ;
            target.Destroyed();
            if (OnSomethingDestroyed != null)
            {
                OnSomethingDestroyed(target.gameObject);
            }
        }
    }

    /// <summary>
    /// DangomusiController turns this on while rounded, idle or stopped, so touching objects then
    /// has no effect.
    /// </summary>
    public bool no_destroy { get { return  no_destroy_; } set { no_destroy_ = value; } }

    private bool no_destroy_ = false;
}
