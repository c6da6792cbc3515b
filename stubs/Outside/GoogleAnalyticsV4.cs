// Stands in for the Google Analytics V4 plugin (GoogleAnalyticsV4): prints session starts and stops.
using System;

public class GoogleAnalyticsV4 : UnityEngine.MonoBehaviour
{
	public void StartSession() { Console.WriteLine("[analytics] session started"); }

	public void StopSession() { Console.WriteLine("[analytics] session stopped"); }
}
