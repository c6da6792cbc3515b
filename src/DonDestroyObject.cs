using System.Collections.Generic;
using UnityEngine;

public class DonDestroyObject : MonoBehaviour {

	// Names of the objects already kept, so a copy loaded again with the scene is destroyed.
	private static HashSet<string> created = new HashSet<string>();

	// Use this for initialization
	void Awake () 
	{
		// Only the first object with a given name survives, and the set is never cleared.
		if (created.Add(gameObject.name))
		{
			DontDestroyOnLoad (this.gameObject);
		}
		else {
			Destroy (this.gameObject);
		}

	}
	
	
}
