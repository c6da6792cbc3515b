/*
 * Keeps a single analytics object across scene loads: the first one is kept and starts a session,
 * later copies destroy themselves first, and the session stops on quit.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {

    public GoogleAnalyticsV4 googleAnalytics;
    static bool Spawned;
    void Start () {
        if(Spawned == false)
        {
            DontDestroyOnLoad(this.gameObject);
            Spawned = true;

        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
        googleAnalytics.StartSession();
        
	}
    void OnApplicationQuit()
    {
        googleAnalytics.StopSession();
    }
}
