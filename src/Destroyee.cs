/*
 * Marks an object that a Destroyer can destroy; Destroyed spawns the optional effect and removes
 * the object, and Destroyer follows destroyTransmitTarget links.
 */
using UnityEngine;

public class Destroyee : MonoBehaviour
{
    public GameObject destroyed_effect_prefab;
    public Destroyee destroyTransmitTarget;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Destroyed()
    {
        if (destroyed_effect_prefab != null)
        {
            var instance = (GameObject)Instantiate(destroyed_effect_prefab, transform.position, new Quaternion());
            // lossyScale is the world scale, so the effect matches the object's visible size under
            // scaled parents.
            instance.transform.localScale = transform.lossyScale;
        }

        Destroy(gameObject);
    }
}
