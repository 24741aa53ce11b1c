using UnityEngine;
using System.Collections;

/// <summary>
/// デモシーン用のオブジェクト生成スクリプト
/// </summary>
public class InstantateObjects : MonoBehaviour
{
    public GameObject prefab;
    [Range(0.1f, 1)]
    public float interval = 1;

    void Awake()
    {
        // Clones copy the inactive state, so each one is activated before it gets its torque: an
        // inactive Rigidbody ignores force.
        prefab.SetActive(false);
    }

    IEnumerator Start()
    {
        while (true)
        {
            GameObject obj = (GameObject)Instantiate(prefab, transform.position, Quaternion.identity);
            // The prefab must have a Rigidbody.
            obj.SetActive(true);
            obj.GetComponent<Rigidbody>().AddTorque(Vector3.forward * 1000);
            // Each clone lives 30 s, and its ConstantForce is removed after 1 s.
            Destroy(obj, 30);
            Destroy(obj.GetComponent<ConstantForce>(), 1);
            yield return new WaitForSeconds(this.interval);
        }

    }
}
