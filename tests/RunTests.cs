/*
 * Checks a run from the first tap to game over by driving the Game base with tap, key, swipe,
 * enter, hit and wait steps. The tests cover the intro and scoring, the camera, jumps and slides,
 * stacking power-up bars, the save offer and its doubling gem price, the rating prompt and play
 * again. The helpers read the player's CharacterController and height, the scene manager's speed
 * and a bar's position string. StartRun waits just past the 1 s intro. Timings are pinned by
 * waiting just short of each limit and then just past it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;
using Xunit;

public class RunTests : Game {

	static CharacterController Run () { return Get<CharacterController> ("Player"); }
	static float Height () { return Get ("Player").transform.position.y; }
	static float SceneSpeed () { return Get<Runner_SceneManager> ("Scene Manager").speed; }
	static string At (string bar) { return Get (bar).transform.position.ToString (); }

	// Plays on until the run has started.
	static void StartRun () { Do ("tap", "wait 1.1"); }

	[Fact]
	public void TapPlaysTheIntroThenTheRunScoresTenASecond () {
		Do ("tap");
		Assert.False (Shown ("Start Panel"));
		Assert.True (Shown ("HUD"));
		// The intro plays a punch with the character turned 90 degrees; the run flag only flips
		// once the full second has passed.
		Assert.Equal ("Punch", Get<Animator> ("Character 1").state);
		Assert.Equal (Quaternion.Euler (0, 90, 0).ToString (), Get ("Character 1").transform.rotation.ToString ());
		Do ("wait 0.9");
		Assert.False (Variables.start);
		Do ("wait 0.1");
		Assert.True (Variables.start);
		Assert.Equal (20f, SceneSpeed ());
		Do ("wait 2");
		// Scoring runs at ten a second, so 2 s gives 19 or 20 depending on frame rounding.
		Assert.InRange (int.Parse (Text ("Score")), 19, 20);
	}

	[Fact]
	public void CameraLooksAtThePlayerThenFollowsAndTakesItsTilt () {
		Transform camera = Get ("Main Camera").transform;
		Assert.Equal (Quaternion.LookRotation (new Vector3 (0, 2, 0) - camera.position).ToString (), camera.rotation.ToString ());
		StartRun ();
		Vector3 before = camera.position;
		Do ("wait 0.02");
		// The first 0.02 s frame moves the camera 0.25 units toward its follow spot.
		Assert.Equal (0.25f, (camera.position - before).magnitude, 4);
		Do ("wait 1.7");
		Assert.False (Variables.startAnimationEnded);
		Do ("wait 0.2");
		Assert.True (Variables.startAnimationEnded);
		// The camera intro ends between 1.72 s and 1.92 s after the run starts, leaving the camera
		// at (0, 6, -10).
		Assert.Equal ("(0.00, 6.00, -10.00)", camera.position.ToString ());
		Assert.Equal (new Quaternion (0.2f, 0, 0, 1).ToString (), camera.rotation.ToString ());
		Do ("key w", "enter Obstacle");
		// After a crash the camera turns back to look at the player.
		Assert.Equal (Quaternion.LookRotation (Get ("Player").transform.position - camera.position).ToString (), camera.rotation.ToString ());
	}

	[Fact]
	public void JumpOnlyWhenGroundedAndSwipesOnlyAfterTheIntro () {
		StartRun ();
		Do ("key w");
		// A grounded jump lifts the player one unit, applies 300 up and plays the jump animation.
		// The second press in the air changes nothing.
		Assert.Equal (1f, Height ());
		Assert.Equal (300f, Get<Rigidbody> ("Player").force.y);
		Assert.Equal ("jump", Get<Animator> ("Character 1").state);
		Do ("key w");
		Assert.Equal (1f, Height ());
		Do ("hit Platform");
		Assert.Equal ("Platform", Variables.currentPlatform.name);
		Do ("key w", "enter Platform", "swipe Up");
		// Only one jump happens here, giving height 2, because the swipe arrives before the intro
		// ends. Two seconds later a diagonal up swipe counts and reaches 3.
		Assert.Equal (2f, Height ());
		Do ("wait 2", "swipe UpLeft");
		Assert.Equal (3f, Height ());
	}

	[Fact]
	public void SlideHalvesTheColliderForEightTenthsOfASecond () {
		StartRun ();
		BoxCollider box = Get<BoxCollider> ("Player");
		Do ("key s");
		// The slide sets the collider height to 0.5 with its centre at -0.2 and applies 300
		// downwards.
		Assert.Equal ("(1.00, 0.50, 0.99) (0.00, -0.20, 0.00)", box.size + " " + box.center);
		Assert.Equal (-300f, Get<Rigidbody> ("Player").force.y);
		Assert.Equal ("Slide", Get<Animator> ("Character 1").state);
		Do ("wait 0.75");
		Assert.Equal (0.5f, box.size.y);
		Do ("wait 0.1");
		// The slide lasts between 0.75 s and 0.85 s; after that the original size and centre come
		// back.
		Assert.Equal ("(1.00, 0.99, 0.99) (0.00, 0.00, 0.00)", box.size + " " + box.center);
		Do ("wait 2", "swipe Down");
		Assert.Equal (0.5f, box.size.y);
	}

	[Fact]
	public void PowerUpBarsStackCloseUpAndSpeedBoostsOnce () {
		StartRun ();
		Do ("enter Magnet");
		Assert.True (Shown ("Magnet 1") && Shown ("Magnet Power-Up"));
		Assert.Equal ("power-up", Get<AudioSource> ("Player").played.Last ().name);
		// The newest bar takes the lowest slot at y 40, and older bars are pushed up 15 each:
		// magnet 70, speed 55, shield 40.
		Assert.Equal ("(60.00, 40.00, 0.00)", At ("Magnet Bar"));
		Do ("wait 2", "enter Speed");
		Assert.Equal ("450 30", Run ().jumpForce + " " + SceneSpeed ());
		Do ("wait 2", "enter Shield");
		Assert.Equal ("(60.00, 70.00, 0.00) (60.00, 55.00, 0.00) (60.00, 40.00, 0.00)", At ("Magnet Bar") + " " + At ("Speed Bar") + " " + At ("Shield Bar"));
		// Ten-second timers count down: the magnet was taken 4 s ago, so about 6 remains.
		Assert.InRange (Get<Slider> ("Magnet Bar").value, 5.9f, 6f);
		Do ("wait 1", "enter Speed");
		// A second speed pickup leaves jump force 450 and speed 30 unboosted again, and the count
		// stays at 3.
		Assert.Equal ("450 30", Run ().jumpForce + " " + SceneSpeed ());
		Assert.Equal (3, Run ().numberOfActivePowerUps);
		Do ("wait 5");
		Assert.False (Shown ("Magnet Bar") || Shown ("Magnet 1"));
		// At 10 s the magnet ends and its bar goes while the other bars keep their slots. By 15 s
		// the refreshed speed and the shield have ended, and the 300 and 20 base values return.
		Assert.Equal ("(60.00, 55.00, 0.00) (60.00, 40.00, 0.00)", At ("Speed Bar") + " " + At ("Shield Bar"));
		Do ("wait 5");
		Assert.False (Shown ("Speed Bar") || Shown ("Speed Particles") || Shown ("Shield Bar"));
		Assert.Equal ("300 20", Run ().jumpForce + " " + SceneSpeed ());
		Assert.Equal (0, Run ().numberOfActivePowerUps);
	}

	[Fact]
	public void ALossEndsPowerUpsOffersTheSaveThenGameOverCountsUp () {
		PlayerPrefs.SetInt ("Gems", 3);
		PlayerPrefs.SetInt ("Coins", 50);
		Launch ();
		StartRun ();
		Do ("enter Magnet", "enter Speed", "wait 7", "enter Obstacle");
		Assert.True (Variables.Lost);
		Assert.False (Shown ("Magnet Power-Up") || Shown ("Magnet Bar"));
		Assert.True (Shown ("Save Me Panel"));
		// The first save costs 1 gem against the 3 held.
		Assert.Equal ("1 3", Text ("Gems Required") + " " + Text ("Gems Held"));
		Do ("wait 1.5");
		// The save bar is half empty after 1.5 s of a 3 s offer.
		Assert.InRange (Get<Image> ("Save Bar").fillAmount, 0.49f, 0.51f);
		Do ("wait 1.6");
		Assert.False (Shown ("Save Me Panel") || Shown ("Game Over Panel"));
		// Game over appears a few frames after the offer lapses, so it is polled.
		while (!Shown ("Game Over Panel"))
			Do ("wait 0.02");
		Assert.False (Shown ("HUD"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("300 0", Run ().jumpForce + " " + Run ().numberOfActivePowerUps);
		Do ("wait 0.02");
		Assert.Equal ("0", Text ("Final Score"));
		Do ("wait 1");
		// The final score counts up from 0 to the run's score over about a second, ending on a
		// tick sound; coins and gems show the held totals.
		Assert.Equal ((int)Variables.Score + " 50 3", Text ("Final Score") + " " + Text ("Total Coins") + " " + Text ("Gems Total"));
		Assert.Equal ("tick", Get<AudioSource> ("Player").played.Last ().name);
	}

	[Fact]
	public void EveryFourthLossAsksForARatingUntilRated () {
		foreach (int loss in new[] { 3, 4, 8, 12 }) {
			// Setting the count to one less makes this loss number `loss`. The prompt shows on the
			// 4th and 8th losses; rating on the 8th stops it at the 12th.
			Variables.numberOfTimesLost = loss - 1;
			StartRun ();
			Do ("enter Obstacle", "wait 4.1");
			Assert.Equal (loss == 4 || loss == 8, Shown ("Rate Panel"));
			Do (loss == 8 ? "click rateButtonScript" : "click rateLaterButtonScript", "click homeButtonExtraProperty");
		}
	}

	[Fact]
	public void PlayAgainStartsTheNextRunWithoutATap () {
		StartRun ();
		Do ("enter Obstacle", "wait 4.1", "click playButtonExtraProperty");
		Assert.False (Shown ("Game Over Panel") || Shown ("Start Panel"));
		Assert.Equal ("Punch", Get<Animator> ("Character 1").state);
		Do ("wait 1");
		Assert.True (Variables.start);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void SavingPaysDoublingGemsForAFiveSecondShield () {
		PlayerPrefs.SetInt ("Gems", 3);
		Launch ();
		StartRun ();
		Do ("enter Obstacle", "wait 1", "click saveMeButton");
		Assert.False (Variables.Lost || Shown ("Save Me Panel"));
		// Saving takes 1 of 3 gems and grants a 5 s shield: a crash at 4.5 s is absorbed, and the
		// shield is gone at 6.1 s.
		Assert.Equal (2, PlayerPrefs.GetInt ("Gems"));
		Assert.True (Shown ("Shield Particles") && Shown ("Shield Bar"));
		Do ("wait 3.5", "enter Obstacle");
		Assert.False (Variables.Lost || Shown ("Game Over Panel"));
		Do ("wait 1.6");
		Assert.False (Shown ("Shield Particles"));
		Do ("enter Obstacle", "click saveMeButton");
		// The second save costs 2, leaving 0. The third needs 4, so with no gems it shows the gem
		// error, the loss stands and game over follows.
		Assert.Equal (0, Variables.gems);
		Do ("wait 5.1", "enter Obstacle");
		Assert.Equal ("4", Text ("Gems Required"));
		Do ("click saveMeButton");
		Assert.True (Variables.Lost && Shown ("Gem Error Panel"));
		Do ("wait 4");
		Assert.True (Shown ("Game Over Panel"));
	}
}
