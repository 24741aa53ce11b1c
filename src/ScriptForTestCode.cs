/*
 * Multiplies a BigInteger by ten every frame and logs its decimal form.
 */
using UnityEngine;
using System.Numerics;

public class ScriptForTestCode : MonoBehaviour {

	BigInteger big_int = new BigInteger(1);
	
	void Update(){
		big_int *=10;
		Debug.Log(big_int.ToString());
	}
}
