/*
 * Checks three things: a first launch stores the default prefs, a later launch reads saved prefs
 * back into the scene and Variables, and lane keys move Player along x in steps, stopping at the
 * outer lanes.
 */
using UnityEngine;
using Xunit;

public class LaunchAndLaneTests : Game {

	[Fact]
	public void TheFirstLaunchWritesTheDefaultsOnce () {
		Assert.Equal (10f, PlayerPrefs.GetFloat ("MaxMagnet"));
		Assert.Equal ("1 1 2000 1", PlayerPrefs.GetInt ("Sound") + " " + PlayerPrefs.GetInt ("Music") + " " + PlayerPrefs.GetInt ("mgPrice") + " " + PlayerPrefs.GetInt ("First"));
		PlayerPrefs.SetFloat ("MaxMagnet", 15);
		PlayerPrefs.SetInt ("Sound", 0);
		// Launch keeps the prefs file, so the values changed above survive and reach the Magnet
		// Bar.
		Launch ();
		Assert.Equal (15f, Get<UnityEngine.UI.Slider> ("Magnet Bar").maxValue);
		Assert.Equal (0, PlayerPrefs.GetInt ("Sound"));
	}

	[Fact]
	public void LaunchShowsOnlyTheSavedCharacterWithItsMagnetAndLoadsTheSavedState () {
		PlayerPrefs.SetInt ("SelectedIndex", 2);
		PlayerPrefs.SetInt ("High", 420);
		PlayerPrefs.SetInt ("Gems", 4);
		PlayerPrefs.SetInt ("Coins", 90);
		PlayerPrefs.SetInt ("mgUpgrade", 3);
		PlayerPrefs.SetFloat ("MaxSpeed", 12.5f);
		Launch ();
		CharacterController run = Get<CharacterController> ("Player");
		Assert.False (Shown ("Character 1") || Shown ("Character 2"));
		Assert.True (Shown ("Character 3"));
		Assert.Same (Get ("Character 3"), run.avatar);
		Assert.Same (Get ("Magnet 3"), run.magnet);
		Assert.Equal ("4 90 3 12.5", Variables.gems + " " + Variables.totalCoins + " " + Variables.magnetUpgrade + " " + run.maxSpeedTimer);
		Assert.Equal ("Score: \n420", Get<TextMesh> ("High Score").text);
		Assert.False (Get ("Magnet Bar").activeSelf || Get ("Shield Bar").activeSelf || Get ("Speed Bar").activeSelf);
	}

	static float X () { return Get ("Player").transform.position.x; }

	[Fact]
	public void LaneKeysGlideHalfAUnitAFrameAndNeverPastTheOuterLanes () {
		Do ("key d");
		// The key's own frame already moves Player 0.5 toward the right lane.
		Assert.Equal (0.5f, X ());
		Do ("wait 1");
		// At 0.5 a frame, reaching 8 takes 16 of the 60 frames in wait 1.
		Assert.Equal (8f, X ());
		Do ("key d", "wait 1");
		Assert.Equal (8f, X ());
		Do ("key a", "wait 1", "key a", "wait 1", "key a", "wait 1");
		Assert.Equal (-8f, X ());
		Do ("key d", "wait 1");
		Assert.Equal (0f, X ());
		// Two d presses in one frame count once, since keysDown is a set, and with a pressed in
		// the same frame Player still ends at 8.
		Do ("key d", "key d", "key a", "wait 1");
		Assert.Equal (8f, X ());
	}
}
