/*
 * When a collider leaves this trigger, its parent is moved to movePosition.
 */
using UnityEngine;

public class OuterArea : MonoBehaviour
{
	public Vector2 movePosition = Vector2.zero;
	
	void OnTriggerExit2D(Collider2D c)
	{
		c.transform.parent.position = movePosition;
	}
}
