/*
 * Each enable starts a coroutine that rotates by xx, yy, zz degrees per second once per physics
 * step.
 */
using UnityEngine;
using System.Collections;

public class AutoRotation : MonoBehaviour {

    public float xx, yy, zz;

	IEnumerator fixedupdate ()
    {
        while (true)
        {
            transform.Rotate(xx * Time.deltaTime, yy * Time.deltaTime, zz * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }
	}
    void OnEnable()
    {
        StartCoroutine(fixedupdate());
    }
}
