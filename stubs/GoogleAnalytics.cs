// Stand-in for the Google Analytics plug-in, which can't be reached here: a screen logged is printed.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	void Awake () { instance = this; }

	public void LogScreen (string title) { Console.WriteLine ("analytics: screen " + title); }
}
