/*
 * Trigger zones on the track that react only to objects on the Player layer. A spawn zone asks the
 * map generator for the next map, and an end zone raises the lap-end event, plays the lap-end
 * sound and starts the star animation for the current lap count.
 */
using UnityEngine;

public class ZoneCheck : MonoBehaviour {

    public enum myType
    {
        SpawnMapCheck,
        EndCheck,
    }

    public myType mytype;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.layer.Equals(LayerMask.NameToLayer("Player")))
        {
            switch (mytype)
            {
                case myType.SpawnMapCheck:
                    if (!GameManager.checkDeadAfterGoal)
                    {
                        NewMapGenerator.mapInstance.GenerateMap();
                        // Disabling the collider makes each zone fire at most once, and the
                        // checkDeadAfterGoal guard skips both actions.
                        this.GetComponent<BoxCollider>().enabled = false;
                    }
                    break;

                case myType.EndCheck:
                    if (!GameManager.checkDeadAfterGoal)
                    {
                        GameManager.OnPlayerEndLev();
                        SoundManager.SoundInstance.LapEndRinging();
                        LvlUpImage.Instance.StarAni(GameManager.LapCount);
                        this.GetComponent<BoxCollider>().enabled = false;
                    }
                    break;
            }
        }
    }
}
