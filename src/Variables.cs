/*
 * Holds the state the scripts share in static fields, so it outlives the engine destroying and
 * rebuilding the scene. Only a new launch resets it, as the tests do by setting each field back to
 * its type's default.
 */
using UnityEngine;

/// <summary>
/// The state the scripts share across objects and scene reloads: run flags, score, currencies,
/// upgrades and settings.
/// </summary>
public class Variables {

	public static bool start;
	public static bool startCamera;
	public static bool startAnimationInitiated;
	public static bool startAnimationEnded;
	public static bool Lost;
	public static bool activateSaveBar;
	public static bool saved;
	public static bool menuActive;
	public static bool playButton;
	public static bool homeButton;
	public static bool soundOn;
	public static bool musicOn;
	public static bool grounded;
	public static bool sliding;
	public static bool shieldOn;
	public static bool speedUp;
	public static float Score;
	public static int coinsTaken;
	public static int gems;
	public static int totalCoins;
	public static int numberOfTimesSaved;
	public static int numberOfTimesLost;
	public static int selectedIndex;
	public static int currentCharacterIndex;
	public static int magnetUpgrade;
	public static int shieldUpgrade;
	public static int speedUpgrade;
	public static int magnetUpgradePrice;
	public static int shieldUpgradePrice;
	public static int speedUpgradePrice;
	/// <summary>
	/// After a reload these may point at destroyed objects, which then compare equal to null.
	/// </summary>
	public static Transform startingPosition;
	public static Transform cameraStartingPosition;
	public static GameObject currentPlatform;
}
