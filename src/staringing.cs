/*
 * Exposes the sound manager's star sound as a method on this object.
 */
using UnityEngine;

public class staringing : MonoBehaviour {

    public void StarRinging()
    {
        SoundManager.SoundInstance.StarRinging();
    }
}
