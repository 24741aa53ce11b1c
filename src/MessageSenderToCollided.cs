/*
 * On 2D collision or trigger entry, sends messageName up the other object's hierarchy with this
 * object as argument, and no receiver is required.
 */
using UnityEngine;

public class MessageSenderToCollided : MonoBehaviour {

	public string messageName;
	void OnCollisionEnter2D(Collision2D c)
	{
		c.gameObject.SendMessageUpwards (messageName, gameObject, SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerEnter2D (Collider2D c)
	{
		c.gameObject.SendMessageUpwards (messageName, gameObject, SendMessageOptions.DontRequireReceiver);

	}
}
