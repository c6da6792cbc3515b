/*
 * Per-map data for the carousel; Start copies the enum choice myvalu into myValue, the index used
 * to load that map's track.
 */
using UnityEngine;

public class MapStats : MonoBehaviour {
    public enum myvalue
    {
        map0,map1,map2,map3,map4,map5,map6,map7,map8,map9
    }

    public string name;

    public int Lv;

    public int myMeter;
    public int myValue;

    public bool canPlay = false;


    public myvalue myvalu;
	// Use this for initialization
	void Start ()
    {
        myValue = (int)myvalu;	
	}
}
