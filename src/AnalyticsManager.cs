using UnityEngine;

public class AnalyticsManager : MonoBehaviour {

    public GoogleAnalyticsV4 googleAnalytics;
    bool Spawned;
    void Start () {
        if(Spawned == false)
        {
            DontDestroyOnLoad(this.gameObject);
            Spawned = true;

        }
        else
        {
            Destroy(this.gameObject);
        }
        googleAnalytics.StartSession();
        
	}
    void OnApplicationQuit()
    {
        googleAnalytics.StopSession();
    }
}
