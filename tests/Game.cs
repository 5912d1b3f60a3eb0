using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's state is static, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test begins at a first launch of the example: no PlayerPrefs, and the scene built with
/// its first frame run. It plays through the example's typed commands.
/// </summary>
public abstract class Game {
	protected readonly StringWriter printed = new StringWriter ();

	protected Game () {
		PlayerPrefs.DeleteAll ();
		Console.SetOut (printed);
		Launch ();
	}

	// A new start of the program: Variables and timeScale are back at their defaults; PlayerPrefs stay.
	protected static void Launch () {
		foreach (FieldInfo f in typeof (Variables).GetFields ())
			f.SetValue (null, f.FieldType.IsValueType ? Activator.CreateInstance (f.FieldType) : null);
		Time.timeScale = 1;
		Program.Start ();
	}

	protected static void Do (params string[] commands) {
		foreach (string command in commands)
			Program.Run (command);
	}

	protected static GameObject Get (string name) { return Engine.objects.First (o => o.name == name); }
	protected static T Get<T> (string name) where T : Component { return Get (name).GetComponent<T> (); }
	protected static bool Shown (string name) { return Get (name).activeInHierarchy; }
	protected static string Text (string name) { return Get<Text> (name).text; }
	protected static string Sprite (string name) { return Get<Image> (name).sprite.name; }
	protected int Count (string line) { return printed.ToString ().Split ('\n').Count (l => l == line); }
}
