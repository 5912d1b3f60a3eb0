/*
 * Drives the game from typed text. Main starts the scene with its first frame, then passes each
 * line of standard input to Run until input ends or Engine.quit is set. Run turns a line into a
 * key press, a touch gesture, a handler call, or a trigger or collision on Player. It then runs
 * one frame, or for wait as many frames as the seconds times 60. Show prints the active objects
 * and their state without running a frame.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

/// <summary>
/// Plays the engine's part: builds the scene, runs its frames at 60 a second, and turns the
/// commands typed on standard input, one a line, into what a device would give the game.
/// </summary>
public static class Program {

	public static void Main () {
		Start ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Run (line);
	}

	public static void Start () {
		Engine.quit = false;
		Engine.Load (Scene.Build);
		Engine.Frame ();
	}

	// Runs one command, then a frame (wait runs its own frames; show runs none).
	public static void Run (string command) {
		// A limit of 2 keeps the rest of the line as one argument; a blank line gives no words and
		// falls through to the list of commands.
		string[] words = command.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words [1].Trim () : "";
		int frames = 1;
		switch (words.Length > 0 ? words [0] : "") {
		case "wait":
			// Seconds become rounded frames: "wait 1" runs 60 and "wait 0.01" runs 1 (0.6
			// rounded); an argument that is not a number throws FormatException.
			frames = (int)Math.Round (double.Parse (arg, CultureInfo.InvariantCulture) * 60);
			break;
		case "key":
			// The key has to be in keysDown before the frame below, whose Update calls see it and
			// which then clears it, so a key lasts exactly one frame.
			Input.keysDown.Add (arg.ToLowerInvariant ());
			break;
		case "tap":
			EasyTouch.Tap ();
			break;
		case "swipe":
			// The direction name matches case-insensitively ("left" gives Left); an unknown name
			// throws ArgumentException.
			EasyTouch.Swipe ((EasyTouch.SwipeDirection)Enum.Parse (typeof (EasyTouch.SwipeDirection), arg, true));
			break;
		case "click":
			// Searches every object, active or not, in creation order, and takes the first
			// behaviour whose type has a public parameterless method of that name, whatever script
			// it is.
			MonoBehaviour script = Engine.objects.SelectMany (o => o.GetComponents<MonoBehaviour> ()).FirstOrDefault (b => b.GetType ().GetMethod (arg, Type.EmptyTypes) != null);
			if (script == null) {
				Console.WriteLine ("no button calls " + arg);
				return;
			}
			script.GetType ().GetMethod (arg, Type.EmptyTypes).Invoke (script, null);
			break;
		case "enter":
		case "hit":
			// A throwaway object carries the tag that the player's handlers read, and a collider
			// to hand to OnTriggerEnter.
			GameObject other = new GameObject (arg);
			other.tag = arg;
			Collider collider = other.AddComponent<BoxCollider> ();
			if (words [0] == "enter")
				GameObject.Find ("Player").SendMessage ("OnTriggerEnter", collider);
			else
				GameObject.Find ("Player").SendMessage ("OnCollisionEnter", new Collision { gameObject = other });
			// The object goes by, as the scene scrolls on.
			UnityEngine.Object.Destroy (other);
			break;
		case "show":
			Show ();
			return;
		default:
			Console.WriteLine ("commands: wait SECONDS, key K, tap, swipe DIRECTION, click HANDLER, enter TAG, hit TAG, show");
			return;
		}
		// A frame that quits the game stops the rest of a wait.
		for (int i = 0; i < frames && !Engine.quit; i++)
			Engine.Frame ();
	}

	// One line for each active object, indented under its parent, with what it shows.
	static void Show () {
		foreach (GameObject o in Engine.objects.Where (o => o.activeInHierarchy)) {
			string line = o.name;
			// Each ancestor adds two spaces of indent.
			for (Transform t = o.transform.parent; t != null; t = t.parent)
				line = "  " + line;
			Text text = o.GetComponent<Text> ();
			if (text)
				line += " \"" + text.text + "\"";
			TextMesh mesh = o.GetComponent<TextMesh> ();
			if (mesh)
				line += " \"" + mesh.text.Replace ("\n", "\\n") + "\"";
			Slider bar = o.GetComponent<Slider> ();
			if (bar)
				line += Format (" bar {0:F2} of {1:F2} at {2}", bar.value, bar.maxValue, o.transform.position);
			Image image = o.GetComponent<Image> ();
			if (image)
				line += Format (" sprite {0} fill {1:F2}", image.sprite ? image.sprite.name : "none", image.fillAmount);
			Animator animator = o.GetComponent<Animator> ();
			if (animator && animator.state != null)
				line += " playing " + animator.state;
			AudioSource audio = o.GetComponent<AudioSource> ();
			if (audio)
				line += " audio " + (audio.enabled ? "on" : "off");
			if (o.GetComponent<Camera> () || o.GetComponent<Rigidbody> ())
				line += Format (" at {0} turned {1}", o.transform.position, o.transform.rotation);
			Rigidbody body = o.GetComponent<Rigidbody> ();
			if (body)
				line += Format (" force {0}", body.force);
			BoxCollider box = o.GetComponent<BoxCollider> ();
			if (box)
				line += Format (" collider {0} centre {1}", box.size, box.center);
			Runner_SceneManager scroll = o.GetComponent<Runner_SceneManager> ();
			if (scroll)
				line += Format (" speed {0:F2}", scroll.speed);
			Console.WriteLine (line);
		}
		Console.WriteLine (Format ("timeScale {0}", Time.timeScale));
	}

	/// <summary>
	/// Invariant culture makes numbers print with a decimal point on any machine.
	/// </summary>
	static string Format (string format, params object[] args) {
		return string.Format (CultureInfo.InvariantCulture, format, args);
	}
}
