/*
 * Start loops forever, waiting one physics step per pass and doing nothing else.
 */
using UnityEngine;
using System.Collections;

public class CuteTail : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start ()
    {
	    while(true)
        {

            yield return new WaitForFixedUpdate();
        }
	}
	
}
