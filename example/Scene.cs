/*
 * Builds the one scene the example runs and fills in every public field that CharacterController
 * and ButtonScript use. It makes Player with three characters, each holding a magnet, a camera
 * that follows Player, sound, enemy and analytics objects, and a canvas of panels, labels, image
 * buttons and bars. The engine runs objects in the order they are made, so each frame Player's
 * scripts run before the camera's and the canvas's. Child sets each object's own active flag
 * before parenting it, and of the canvas's panels only Start Panel starts active.
 */
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

/// <summary>
/// Builds the game's one scene as the editor would have wired it: every public field of the
/// scripts set, and only the start panel open. Art and sounds are blank placeholders by name.
/// </summary>
public static class Scene {

	public static void Build () {
		GameObject player = new GameObject ("Player");
		// Player is active, so each AddComponent here runs that script's Awake and OnEnable at
		// once, before the fields below are set; only Start, run at the engine's first frame, sees
		// them filled in.
		CharacterController run = player.AddComponent<CharacterController> ();
		player.AddComponent<CharacterMovement> ();
		player.AddComponent<Rigidbody> ();
		player.AddComponent<BoxCollider> ().size = new Vector3 (1, 0.99f, 0.99f);
		player.AddComponent<AudioSource> ();
		run.jumpForce = 300;
		run.runSpeed = 20;
		run.characters = new GameObject[3];
		run.magnets = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Index i pairs Character i+1 with Magnet i+1, so a saved SelectedIndex of 2 selects
			// Character 3 and Magnet 3. Each magnet is a child of its character and starts
			// inactive.
			run.characters [i] = Child ("Character " + (i + 1), player, true);
			run.characters [i].AddComponent<Animator> ();
			run.magnets [i] = Child ("Magnet " + (i + 1), run.characters [i], false);
		}
		run.magnetPowerUp = Child ("Magnet Power-Up", player, false);
		run.shieldParticle = Child ("Shield Particles", player, false);
		run.speedParticle = Child ("Speed Particles", player, false);
		run.powerUpSound = Asset<AudioClip> ("power-up");
		run.gemSound = Asset<AudioClip> ("gem");
		run.tickSound = Asset<AudioClip> ("tick");

		GameObject camera = new GameObject ("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3 (0, 3, 8);
		camera.AddComponent<Camera> ();
		camera.AddComponent<AudioSource> ();
		camera.AddComponent<CameraFollow> ().player = player;

		run.sceneManager = new GameObject ("Scene Manager");
		run.sceneManager.AddComponent<Runner_SceneManager> ();
		GameObject audioManager = new GameObject ("Audio Manager");
		audioManager.AddComponent<AudioSource> ();
		GameObject enemy = new GameObject ("Enemy");
		enemy.AddComponent<AudioSource> ();
		new GameObject ("Google Analytics").AddComponent<GoogleAnalytics> ();
		run.highScore = new GameObject ("High Score").AddComponent<TextMesh> ();

		GameObject canvas = Child ("Canvas", null, true);
		// As with Player, ButtonScript's Awake runs here, before any of the references below are
		// assigned.
		ButtonScript ui = canvas.AddComponent<ButtonScript> ();
		ui.player = player;
		ui.enemy = enemy;
		ui.audioManager = audioManager;
		ui.cl = Asset<AudioClip> ("click");
		ui.startPanel = run.startPanel = Child ("Start Panel", canvas, true);
		ui.playerPanel = Child ("Player Panel", canvas, false);
		ui.gemsAvailable = Label ("Gems", ui.playerPanel);
		ui.coinsAvailable = Label ("Coins", ui.playerPanel);
		ui.characterScroller = Child ("Character Scroller", canvas, false);
		ui.shopPanel = Child ("Shop Panel", canvas, false);
		// The starting sprites match the starting sub-panels: Upgrade Tab shows upgradeOff and
		// Store Tab shows storeOn, while Store is active and Upgrades is not.
		ui.upgradeButton = ImageButton ("Upgrade Tab", ui.shopPanel, ui.upgradeOff = Asset<Sprite> ("upgradeOff"));
		ui.upgradeOn = Asset<Sprite> ("upgradeOn");
		ui.storeButton = ImageButton ("Store Tab", ui.shopPanel, ui.storeOn = Asset<Sprite> ("storeOn"));
		ui.storeOff = Asset<Sprite> ("storeOff");
		ui.storeSubPanel = Child ("Store", ui.shopPanel, true);
		ui.upgradeSubPanel = Child ("Upgrades", ui.shopPanel, false);
		ui.settingsPanel = Child ("Settings Panel", canvas, false);
		ui.soundButton = ImageButton ("Sound Button", ui.settingsPanel, ui.soundOn = Asset<Sprite> ("soundOn"));
		ui.soundOff = Asset<Sprite> ("soundOff");
		ui.musicButton = ImageButton ("Music Button", ui.settingsPanel, ui.musicOn = Asset<Sprite> ("musicOn"));
		ui.musicOff = Asset<Sprite> ("musicOff");
		ui.pausePanel = Child ("Pause Panel", canvas, false);
		// The pause menu's buttons start with the same on sprites as the settings buttons.
		ui.pauseMenuSoundButton = ImageButton ("Pause Sound Button", ui.pausePanel, ui.soundOn);
		ui.pauseMenuMusicButton = ImageButton ("Pause Music Button", ui.pausePanel, ui.musicOn);

		ui.hudPanel = run.hudPanel = Child ("HUD", canvas, false);
		run.scoreText = Label ("Score", ui.hudPanel);
		run.coinsText = Label ("Coins Taken", ui.hudPanel);
		run.magnetSl = Bar ("Magnet Bar", ui.hudPanel);
		run.shieldSl = Bar ("Shield Bar", ui.hudPanel);
		run.speedSl = Bar ("Speed Bar", ui.hudPanel);
		run.stationarySlider = Bar ("Bar Place", ui.hudPanel);
		// Bar Place is the one bar given a screen position, (60, 40, 0); every bar starts
		// inactive.
		run.stationarySlider.transform.position = new Vector3 (60, 40, 0);

		GameObject saveMe = Child ("Save Me Panel", canvas, false);
		ui.saveMePanel = saveMe;
		run.saveMePanel = saveMe.transform;
		run.gemsRequiredText = Label ("Gems Required", saveMe).transform;
		run.gemsAvailableText = Label ("Gems Held", saveMe).transform;
		run.loadingBar = Child ("Save Bar", saveMe, true).transform;
		run.loadingBar.gameObject.AddComponent<Image> ();

		ui.gameOverPanel = run.gameOverPanel = Child ("Game Over Panel", canvas, false);
		run.goScoreText = Label ("Final Score", ui.gameOverPanel);
		run.goCoinText = Label ("Coins Won", ui.gameOverPanel);
		run.totalCoinsText = Label ("Total Coins", ui.gameOverPanel);
		run.gemsText = Label ("Gems Total", ui.gameOverPanel);
		ui.exitPanel = run.exitPanel = Child ("Exit Panel", canvas, false);
		ui.coinErrorPanel = Child ("Coin Error Panel", canvas, false);
		ui.gemErrorPanel = Child ("Gem Error Panel", canvas, false);
		ui.ratePanel = run.ratePanel = Child ("Rate Panel", canvas, false);
	}

	/// <summary>
	/// An asset is an empty object told apart only by its name.
	/// </summary>
	static T Asset<T> (string name) where T : Object, new() {
		return new T { name = name };
	}

	// parent null makes a UI root; any other object made here is laid out on the screen.
	static GameObject Child (string name, GameObject parent, bool active) {
		GameObject o = new GameObject (name);
		// The flag is the object's own, so an active child under an inactive panel stays hidden
		// until the panel is shown.
		o.SetActive (active);
		// Canvas gets a RectTransform because it has no parent, and so does everything below it.
		// Player's transform is plain, so its characters and magnets keep plain transforms.
		if (parent == null || parent.transform is RectTransform)
			o.AddComponent<RectTransform> ();
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	static Text Label (string name, GameObject parent) {
		return Child (name, parent, true).AddComponent<Text> ();
	}

	static Button ImageButton (string name, GameObject parent, Sprite sprite) {
		GameObject o = Child (name, parent, true);
		o.AddComponent<Image> ().sprite = sprite;
		return o.AddComponent<Button> ();
	}

	static Slider Bar (string name, GameObject parent) {
		return Child (name, parent, false).AddComponent<Slider> ();
	}
}
