// Stands in for AppAdvisory's sharing system (AppAdvisory.SharingSystem.VSSHARE): prints what would be shared.
using System;

namespace AppAdvisory.SharingSystem
{
	public static class VSSHARE
	{
		public static void DOTakeScreenShot() { Console.WriteLine("[share] screenshot"); }

		public static void DOShareScreenshot(string text) { Console.WriteLine("[share] " + text); }
	}
}
