/*
 * Pooled coin that adds myCost to GameManager.Gold and despawns when a Player-layer collider
 * enters, and drifts toward any PlayerBody-layer collider it overlaps.
 */
using UnityEngine;
using EZ_Pooling;
public class Coin : MonoBehaviour {

    public int myCost;
    private Vector3 upPos = new Vector3(0,2,0);
    public Transform coinParticle;
    public bool isListed;
    void OnDespawned()
    {
        isListed = false;
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.layer.Equals(LayerMask.NameToLayer("Player")))
        {
            GameManager.Gold += myCost;
            SoundManager.SoundInstance.GetCoin();
            EZ_PoolManager.Despawn(transform);
        }
    }
    void OnTriggerStay(Collider coll)
    {
        
        if(coll.gameObject.layer.Equals(LayerMask.NameToLayer("PlayerBody")))
        {
            // Moves 20 × deltaTime of the remaining gap toward a point 2 units above that
            // collider, e.g. 40% of it at a 0.02 s step.
            transform.position = Vector3.Lerp(transform.position, coll.gameObject.transform.position + upPos, 20 * Time.deltaTime);
        }
    }
}
