/*
 * Holds a single integer score in a public field for other components to read or write.
 */
using UnityEngine;

public class ScoreHolder : MonoBehaviour {

	public int score;
}
