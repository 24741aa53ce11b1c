/*
 * An empty MonoBehaviour whose constructor, Start and Update do nothing.
 */
using UnityEngine;

public class WarajimusiManager : MonoBehaviour
{
    
    public WarajimusiManager()
    {
    }

	
	void Start ()
    {
	
	}
	
	void Update ()
    {
	    
    }


}
