// Stand-in for the Unity Ads service (UnityEngine.Advertisements), which can't be reached here:
// initializing it readies one ad, and showing that ad prints a line instead of playing a video.
using System;

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		static bool ready;

		public static bool isSupported { get { return true; } }
		public static void Initialize (string appId) { ready = true; }
		public static bool isReady () { return ready; }

		public static void Show () {
			ready = false;
			Console.WriteLine ("ad: Unity Ads video");
		}
	}
}
