/*
 * Each time the pool spawns this object, it despawns it back to the pool after deadTime seconds.
 */
using UnityEngine;
using System.Collections;
using EZ_Pooling;
public class AutoSuicide : MonoBehaviour {

    public float deadTime;

	void OnSpawned ()
    {
        StartCoroutine(DespawnAfterDeadTime());
	}
    IEnumerator DespawnAfterDeadTime()
    {
        yield return new WaitForSeconds(deadTime);
        EZ_PoolManager.Despawn(transform);
    }
}
