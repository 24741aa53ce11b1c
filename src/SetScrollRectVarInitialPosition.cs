/*
 * Sets a ScrollRect's normalized vertical and horizontal positions once, on the frame after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class SetScrollRectVarInitialPosition : MonoBehaviour
{
	/// <summary>
	/// Normalized values run from 0 to 1; 0 is the bottom for vertical and the left for horizontal.
	/// </summary>
	public float verticalVarPosition = 0f;
	public float horizontalVarPosition = 0f;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine("Proc");
	}
	
	IEnumerator Proc()
	{
		yield return null;
		GetComponent<ScrollRect>().verticalNormalizedPosition = verticalVarPosition;
		GetComponent<ScrollRect>().horizontalNormalizedPosition = horizontalVarPosition;
	}
}
