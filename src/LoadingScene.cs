/*
 * Waits three seconds, then asks SceneChangeManager to change to the Main scene.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {

	IEnumerator Start () 
	{
        yield return new WaitForSeconds(3f);
        SceneChangeManager.SceneInstance.ChangeScene("Main");
	}
}
