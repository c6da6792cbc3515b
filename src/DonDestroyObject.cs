using UnityEngine;

public class DonDestroyObject : MonoBehaviour {

	private bool created = false;

	// Use this for initialization
	void Awake () 
	{
		if (!created)
		{
			DontDestroyOnLoad (this.gameObject);
			created = true;
		}
		else {
			Destroy (this.gameObject);
		}

	}
	
	
}
