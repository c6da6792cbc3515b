/*
 * Track piece: it carries the point where the next piece attaches, its coin spots and a turn
 * label, and plays spawn and despawn animation states by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class _Track : MonoBehaviour {

    public enum rot
    {
        straight,
        left,
        right,
        back,
    }
    
    public Transform _endAttachPoint;
    public Transform[] coinPositions;

    public List<Transform> myCoinLists;

    public rot myRotValue;
    
    private Animator ani;

    void Start () {
        ani = GetComponent<Animator>();
    }

    public void OnTrackSpawn()
    {
        ani.Play("TrackSpawn");
    }

    public void OnTrackDeSpawn()
    {
        ani.Play("TrackDespawn");
    }

    /// <summary>
    /// Destroys the whole GameObject, not just this component.
    /// </summary>
    public void Destroy()
    {
        Destroy(transform.gameObject);
    }
}
