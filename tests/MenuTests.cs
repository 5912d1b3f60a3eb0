/*
 * Checks the game's menus by driving the Game base with scripted steps. Each test may seed
 * PlayerPrefs or switch objects on by hand. It then sends click, tap, key and wait commands
 * through Do. Finally it asserts which panels are shown, which sprites and texts they carry, the
 * time scale, and how many ads, store pages and click sounds were recorded. Tests that write
 * PlayerPrefs call Launch afterwards, or call Launch partway through, so the asserted values must
 * come through a scene load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game {

	/// <summary>
	/// Counts recorded sounds named "click" on the Audio Manager source. The sound test expects
	/// zero once sound is off, and the all-buttons test expects one per button.
	/// </summary>
	static int Clicks () { return Get<AudioSource> ("Audio Manager").played.Count (c => c.name == "click"); }

	[Fact]
	public void PlayerButtonOpensThePlayerPanelWithGemsAndCoinsHeld () {
		// Prefs are written before Launch so the player panel shows exactly these stored counts,
		// "7" and "120".
		PlayerPrefs.SetInt ("Gems", 7);
		PlayerPrefs.SetInt ("Coins", 120);
		Launch ();
		// Settings is opened first so the assert below also proves the player button hides
		// Settings, not only Start.
		Do ("click settingsButton", "click playerButton");
		Assert.True (Shown ("Player Panel") && Shown ("Character Scroller"));
		Assert.False (Shown ("Start Panel") || Shown ("Settings Panel"));
		Assert.Equal ("7", Text ("Gems"));
		Assert.Equal ("120", Text ("Coins"));
	}

	[Fact]
	public void ShopButtonOpensTheShopAndClosesStartAndSettings () {
		Do ("click settingsButton", "click shopButton");
		Assert.True (Shown ("Shop Panel"));
		Assert.False (Shown ("Start Panel") || Shown ("Settings Panel"));
	}

	[Fact]
	public void SettingsButtonOpensSettings () {
		Do ("click settingsButton");
		Assert.True (Shown ("Settings Panel"));
	}

	[Fact]
	public void HomeClosesTheMenusWithAnAdAndBlocksTapsForHalfASecond () {
		// Opening all three menus before Home checks that Home hides every one of them, including
		// the player panel's character scroller.
		Do ("click playerButton", "click shopButton", "click settingsButton", "click homeButton");
		Assert.True (Shown ("Start Panel"));
		Assert.False (Shown ("Player Panel") || Shown ("Shop Panel") || Shown ("Settings Panel") || Shown ("Character Scroller"));
		// Taps stay blocked for half a second after Home. A tap at 0.4 s leaves the start panel
		// up, and the tap at 0.5 s gets through and hides it.
		Do ("wait 0.4", "tap");
		Assert.True (Shown ("Start Panel"));
		Do ("wait 0.1", "tap");
		Assert.False (Shown ("Start Panel"));
		Do ("click homeButton");
		// One interstitial comes from the first Home click and one from this second Home click.
		Assert.Equal (2, Count ("ad: AdMob interstitial"));
	}

	[Fact]
	public void PauseFreezesTimeAndResumeUnfreezesIt () {
		Do ("click pauseButton");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Shown ("Pause Panel"));
		Do ("click pauseMenuResumeButton");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Shown ("Pause Panel"));
	}

	[Fact]
	public void HomeFromPauseEndsTheRunAndReloadsWithAnAd () {
		// The old reference lets NotSame prove the start panel is a fresh object after Home, so
		// the scene reloaded rather than reusing the panel.
		GameObject oldStartPanel = Get ("Start Panel");
		// A tap plus 1.5 s gets past the 1 s intro, so a run is under way when pause is pressed.
		Do ("tap", "wait 1.5", "click pauseButton", "click pauseMenuHomeButton");
		Assert.NotSame (oldStartPanel, Get ("Start Panel"));
		Assert.True (Shown ("Start Panel"));
		// The reload must also clear the shared Variables.start flag and bring back the time scale
		// that pause set to 0.
		Assert.False (Shown ("HUD") || Variables.start);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (1, Count ("ad: AdMob interstitial"));
	}

	[Fact]
	public void HomeFromPauseShowsNoAdOncePlayAgainWasUsed () {
		// Starting through play again instead of a tap is the path where home from pause records
		// no ad.
		Do ("click playButtonExtraProperty", "wait 1.5", "click pauseButton", "click pauseMenuHomeButton");
		Assert.Equal (0, Count ("ad: AdMob interstitial"));
	}

	[Fact]
	public void HomeFromGameOverReloadsToTheStartPanel () {
		// The 1.1 s covers the intro, and the 4.1 s after the crash lets the save offer lapse so
		// the game over panel is up before home is pressed.
		Do ("tap", "wait 1.1", "enter Obstacle", "wait 4.1", "click homeButtonExtraProperty");
		Assert.True (Shown ("Start Panel"));
		Assert.False (Shown ("Game Over Panel") || Shown ("HUD") || Variables.start);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void SoundSwitchesEverySoundAndTheNextLaunchKeepsIt () {
		Do ("click soundButtonScript");
		Assert.Equal ("soundOff", Sprite ("Sound Button"));
		Assert.Equal ("soundOff", Sprite ("Pause Sound Button"));
		// Sound off disables the player and enemy sources and hides the Audio Manager, so the
		// player button clicked next records no click.
		Assert.False (Get<AudioSource> ("Player").enabled || Get<AudioSource> ("Enemy").enabled || Shown ("Audio Manager"));
		Do ("click playerButton");
		Assert.Equal (0, Clicks ());
		// After relaunch the off state must be read back; clicking again restores every source and
		// stores 1 under "Sound".
		Launch ();
		Assert.Equal ("soundOff", Sprite ("Pause Sound Button"));
		Assert.False (Get<AudioSource> ("Player").enabled || Get<AudioSource> ("Enemy").enabled || Shown ("Audio Manager"));
		Do ("click soundButtonScript");
		Assert.True (Get<AudioSource> ("Player").enabled && Get<AudioSource> ("Enemy").enabled && Shown ("Audio Manager"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Sound"));
	}

	[Fact]
	public void MusicSwitchesTheCameraMusicAndTheNextLaunchKeepsIt () {
		// Music is switched separately: only the Main Camera source changes, and the settings and
		// pause buttons share the sprite.
		Do ("click musicButtonScript");
		Assert.Equal ("musicOff", Sprite ("Music Button"));
		Assert.Equal ("musicOff", Sprite ("Pause Music Button"));
		Assert.False (Get<AudioSource> ("Main Camera").enabled);
		Launch ();
		Assert.Equal ("musicOff", Sprite ("Music Button"));
		Assert.False (Get<AudioSource> ("Main Camera").enabled);
		Do ("click musicButtonScript");
		Assert.Equal ("musicOn", Sprite ("Pause Music Button"));
		Assert.True (Get<AudioSource> ("Main Camera").enabled);
		Assert.Equal (1, PlayerPrefs.GetInt ("Music"));
	}

	[Fact]
	public void UpgradeAndStoreTabsEachShowTheirOwnSubPanel () {
		Do ("click shopButton", "click upgradeButtonScript");
		Assert.True (Shown ("Upgrades") && !Shown ("Store"));
		// Both sprites are joined into one string so a single assert checks the two tabs swap
		// together.
		Assert.Equal ("upgradeOn storeOff", Sprite ("Upgrade Tab") + " " + Sprite ("Store Tab"));
		Do ("click storeButtonScript");
		Assert.True (Shown ("Store") && !Shown ("Upgrades"));
		Assert.Equal ("upgradeOff storeOn", Sprite ("Upgrade Tab") + " " + Sprite ("Store Tab"));
	}

	[Fact]
	public void EscapeAsksToExitNoClosesWithAnAdAndYesQuits () {
		// The tap after escape must not start a run: the exit panel opens over the start panel,
		// which stays shown.
		Do ("key escape", "tap");
		Assert.True (Shown ("Exit Panel") && Shown ("Start Panel"));
		Do ("click exitNoButton");
		Assert.False (Shown ("Exit Panel"));
		// Answering no records one interstitial, and yes sets Engine.quit.
		Assert.Equal (1, Count ("ad: AdMob interstitial"));
		Do ("key escape", "click exitYesButton");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void ClosingAnErrorBringsBackTheScrollerOnlyOnThePlayerPanel () {
		// In the first round the cross is pressed while paused. It must close the error panel, set
		// the time scale back to 1 and keep the scroller hidden, since the player panel is not
		// open.
		Get ("Coin Error Panel").SetActive (true);
		Do ("click pauseButton", "click coinErrorCrossButtonScript");
		Assert.False (Shown ("Coin Error Panel") || Shown ("Character Scroller"));
		Assert.Equal (1, Time.timeScale);
		Do ("click playerButton");
		// The scroller is hidden by hand on the player panel, so the same cross button must show
		// it again while closing the gem error panel.
		Get ("Character Scroller").SetActive (false);
		Get ("Gem Error Panel").SetActive (true);
		Do ("click coinErrorCrossButtonScript");
		Assert.False (Shown ("Gem Error Panel"));
		Assert.True (Shown ("Character Scroller"));
	}

	[Fact]
	public void RateStoresRatedAndOpensTheStoreWhileLaterOnlyCloses () {
		Get ("Rate Panel").SetActive (true);
		// Later only closes the panel and leaves Rated at 0; rate stores 1 and opens the store
		// page once.
		Do ("click rateLaterButtonScript");
		Assert.False (Shown ("Rate Panel"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Rated"));
		Get ("Rate Panel").SetActive (true);
		Do ("click rateButtonScript");
		Assert.False (Shown ("Rate Panel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Rated"));
		Assert.Equal (1, Count ("open https://play.google.com/store/apps/details?id=com.example.runnergame&hl=en"));
	}

	[Fact]
	public void MoreGamesOpensTheDeveloperPageAndBlocksTapsForASecond () {
		// Taps stay blocked for one second. The tap at 0.9 s leaves the start panel up, and the
		// tap at 1.0 s starts the game.
		Do ("click moreGamesButtonScript", "wait 0.9", "tap");
		Assert.Equal (1, Count ("open https://play.google.com/store/apps/developer?id=EXAMPLE+STUDIO"));
		Assert.True (Shown ("Start Panel"));
		Do ("wait 0.1", "tap");
		Assert.False (Shown ("Start Panel"));
	}

	[Fact]
	public void AdButtonShowsAUnityAdWhenOneIsReadyElseAnAdMobOne () {
		// Of three clicks, only one finds a video ready; the other two fall back to interstitials.
		Do ("click showAdUnity", "click showAdUnity", "click showAdUnity");
		Assert.Equal (1, Count ("ad: Unity Ads video"));
		Assert.Equal (2, Count ("ad: AdMob interstitial"));
	}

	[Fact]
	public void EveryMenuButtonPlaysTheClick () {
		// The sound button is left out because turning sound off stops click sounds, as the sound
		// test shows.
		string[] buttons = { "playerButton", "shopButton", "settingsButton", "homeButton", "pauseButton", "pauseMenuResumeButton",
			"musicButtonScript", "upgradeButtonScript", "storeButtonScript", "exitNoButton", "coinErrorCrossButtonScript",
			"rateButtonScript", "rateLaterButtonScript", "moreGamesButtonScript" };
		foreach (string button in buttons)
			Do ("click " + button);
		// With 14 buttons, exactly 14 clicks must be recorded, so each button plays the sound
		// once.
		Assert.Equal (buttons.Length, Clicks ());
	}
}
