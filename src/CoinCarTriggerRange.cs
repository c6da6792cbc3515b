/*
 * Each physics step, while GameManager.isCoinCarMode is set, enables the box collider and moves
 * this object to the player; otherwise keeps the collider off.
 */
using UnityEngine;

public class CoinCarTriggerRange : MonoBehaviour {

    public GameObject playerObj;
    public BoxCollider coll;

	void FixedUpdate ()
    {
        if(GameManager.isCoinCarMode)
        {
            if(!coll.enabled)
            {
                coll.enabled = true;
            }
            transform.position = playerObj.transform.position;
        }
        else
        {
            coll.enabled = false;
        }
	}
}
