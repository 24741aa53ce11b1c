/*
 * Forwards 2D collision and trigger entries from objects tagged collideTag to this object's
 * components as a messageName message, passing the other object.
 */
using UnityEngine;

public class CollideIdentiferByTag : MonoBehaviour {

	public string collideTag;
	public string messageName;
	void OnCollisionEnter2D(Collision2D c)
	{
		if (c.gameObject.tag == collideTag)
			SendMessage (messageName, c.gameObject);
	}
	void OnTriggerEnter2D(Collider2D c)
	{
		if (c.gameObject.tag == collideTag)
			SendMessage (messageName, c.gameObject);
	}
}
