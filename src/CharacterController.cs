/*
 * Drives the player in an endless runner: touch swipes and taps or the W and S keys start the run,
 * jump and slide, and physics callbacks catch obstacle hits and pickups. Most shared state lives
 * in static Variables fields, which Start seeds from PlayerPrefs (writing defaults on first
 * launch) and Update polls each frame. Each power-up pickup schedules its own end method with
 * Invoke, and its bar takes one of up to three stacked slider slots counted by
 * numberOfActivePowerUps. A hit raises activateSaveBar, Update then shows the save offer, and
 * reload fires four seconds later unless a save cancels it, showing game over and freezing time.
 */
using System;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CharacterController : MonoBehaviour {

	public bool Grounded = true;
	public float jumpForce;
	public float runSpeed;
	public GameObject avatar;
	public GameObject magnetPowerUp;
	public GameObject shieldParticle;
	public GameObject speedParticle;
	public bool shieldOn;
	public GameObject sceneManager;
	public GameObject magnet;
	public float powerUpTime = 30.0f;
	public Slider magnetSl;
	public Slider shieldSl;
	public Slider speedSl;
	public Slider stationarySlider;
    /// <summary>
    /// Slots in order of activation: with two or three bars shown, the first slot is drawn highest
    /// and the newest sits at the stationarySlider position.
    /// </summary>
    private Slider firstSlider;
    private Slider secondSlider;
	private Slider thirdSlider;
	/// <summary>
	/// Number of power-up bars on screen (0 to 3); each pickup of a bar that is not yet shown adds
	/// one, and each end method removes one.
	/// </summary>
	public int numberOfActivePowerUps;
	/// <summary>
	/// Seconds left shown on each bar; they tick down only while the matching effect object is
	/// active and go back to powerUpTime when the power-up ends.
	/// </summary>
	float magnetTimer;
	float shieldTimer;
	float speedTimer;
	public Transform loadingBar;
	public Transform saveMePanel;
	/// <summary>
	/// Countdown for the save-offer fill bar, which starts at saveMeLoadingTimer (3 seconds) and
	/// drains to zero.
	/// </summary>
	private float saveMeCurrentLoadingTime;
	private float saveMeLoadingTimer = 3.0f;
	private bool saveMeBarActive;
	public Transform gemsRequiredText;
	public Transform gemsAvailableText;
	public float maxMagnetTimer;
	public float maxShieldTimer;
	public float maxSpeedTimer;
	private RectTransform sliderPosition;
	public GameObject startPanel;
	public GameObject hudPanel;
	public GameObject gameOverPanel;
	public Text scoreText;
	public Text coinsText;
	public Text goScoreText;
	public Text goCoinText;
	public Text gemsText;
	public Text totalCoinsText;
	/// <summary>
	/// Values shown on the game-over panel; they climb toward the real totals a step per frame.
	/// </summary>
	private int scoreTextIncrement;
	private int coinTextIncrement;
	private int gemsTextIncrement;
	private int totalCoinsIncrement;
	private bool goPanelActive;
	public GameObject[] characters;
	public GameObject exitPanel;
    public GameObject[] magnets;
	public AudioClip powerUpSound;
	public AudioClip gemSound;
	public AudioClip tickSound;
	/// <summary>
	/// Written to Variables at the start of Start, then replaced there by the prices stored in
	/// PlayerPrefs.
	/// </summary>
	private int magnetPrice = 1;
	private int speedPrice = 1;
	private int shieldPrice = 1;
	public TextMesh highScore;
	public GameObject ratePanel;

	private void OnEnable()
	{
		// Subscribe event 
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		EasyTouch.On_SimpleTap += On_SimpleTap; 

	}

	private void OnDisable()
	{
		UnsubscribeEvent();
	}

	private void OnDestroy()
	{
		UnsubscribeEvent();
	}

	/// <summary>
	/// Removing a handler that is not subscribed leaves a C# event unchanged, so both OnDisable and
	/// OnDestroy can call this.
	/// </summary>
	private void UnsubscribeEvent()
	{ 
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
		
	void Start() {

        if (Advertisement.isSupported) {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        } else {
            Debug.Log("Platform not supported");
        }

        if (GoogleAnalytics.instance)
            GoogleAnalytics.instance.LogScreen("Main Menu");

		// swapPlayer runs before Variables.selectedIndex is read for the magnet, because it loads
		// that index from PlayerPrefs.
		gameOverPanel.SetActive (false);
		swapPlayer ();
		Variables.Score = 0;
		Variables.coinsTaken = 0;
		scoreTextIncrement = 0;
		coinTextIncrement = 0;
        Variables.startAnimationEnded = false;
		Variables.magnetUpgradePrice = magnetPrice;
		Variables.shieldUpgradePrice = shieldPrice;
		Variables.speedUpgradePrice = speedPrice;
        // World speed is held at zero until startRun sets it to runSpeed.
        GameObject.Find("Scene Manager").GetComponent<Runner_SceneManager>().speed = 0;

        // Defaults are written only once; the "First" flag stops later launches from resetting
        // them. Keys such as "Gems", "Coins" and "High" are not seeded, so GetInt returns 0 for
        // them until saved.
        if (PlayerPrefs.GetInt ("First") != 1) {
			PlayerPrefs.SetFloat ("MaxMagnet", 10.0f);
			PlayerPrefs.SetFloat ("MaxShield", 10.0f);
			PlayerPrefs.SetFloat ("MaxSpeed", 10.0f);
			PlayerPrefs.SetInt ("mgUpgrade",0);
			PlayerPrefs.SetInt ("shUpgrade",0);
			PlayerPrefs.SetInt ("spUpgrade",0);
			PlayerPrefs.SetInt ("charIndex", 0);
			PlayerPrefs.SetInt ("mgPrice", 2000);
			PlayerPrefs.SetInt ("shPrice", 2000);
			PlayerPrefs.SetInt ("spPrice", 2000);
			PlayerPrefs.SetInt ("Music", 1);
			PlayerPrefs.SetInt ("Sound", 1);
			PlayerPrefs.SetString ("charBool", "tff");
			PlayerPrefs.SetInt ("SelectedIndex", 0);
			PlayerPrefs.SetInt ("Rated", 0);
			PlayerPrefs.SetInt ("First", 1);
		}

        magnet = magnets [Variables.selectedIndex];

		maxMagnetTimer = PlayerPrefs.GetFloat ("MaxMagnet");
		maxShieldTimer = PlayerPrefs.GetFloat ("MaxShield");
		maxSpeedTimer = PlayerPrefs.GetFloat ("MaxSpeed");
		Variables.magnetUpgrade = PlayerPrefs.GetInt ("mgUpgrade");
		Variables.shieldUpgrade = PlayerPrefs.GetInt ("shUpgrade");
		Variables.speedUpgrade = PlayerPrefs.GetInt ("spUpgrade");

		Variables.startingPosition = transform;
		Variables.currentCharacterIndex = PlayerPrefs.GetInt ("charIndex", 0);	
		Variables.cameraStartingPosition = Camera.main.transform;
		Variables.numberOfTimesSaved = 0;
		Variables.speedUp = false;
		Variables.gems = PlayerPrefs.GetInt ("Gems");
		Variables.totalCoins = PlayerPrefs.GetInt ("Coins");
		Variables.startAnimationInitiated = false;
        Variables.start = false;
		Variables.startCamera = true;
		Variables.magnetUpgradePrice = PlayerPrefs.GetInt ("mgPrice");
		Variables.shieldUpgradePrice = PlayerPrefs.GetInt ("shPrice");
		Variables.speedUpgradePrice = PlayerPrefs.GetInt ("spPrice");

		// The game-over counters for gems and total coins start from the saved amounts, so only
		// the gain in this run is counted up.
		gemsTextIncrement = Variables.gems;
		totalCoinsIncrement = Variables.totalCoins;

		if (PlayerPrefs.GetInt ("Music") == 0) {
			Variables.musicOn = false;
			Camera.main.GetComponent<AudioSource> ().enabled = false;
		} else {
			Variables.musicOn = true;
			Camera.main.GetComponent<AudioSource> ().enabled = true;
		}
         
		// The stationary slider's position is the base slot for the stacked power-up bars.
		sliderPosition = stationarySlider.GetComponent<RectTransform>();
		shieldSl.gameObject.SetActive (false);
		speedSl.gameObject.SetActive (false);

		shieldTimer = powerUpTime;
		magnetTimer = powerUpTime;
		speedTimer = powerUpTime;

		speedSl.maxValue = maxSpeedTimer;
		magnetSl.maxValue = maxMagnetTimer;
		shieldSl.maxValue = maxShieldTimer;

		highScore.text = "Score: \n" + PlayerPrefs.GetInt ("High");

        // When playButton is set, the run starts at once as if the screen were tapped;
        // On_SimpleTap does not read the gesture it is given.
        if(Variables.playButton == true) {
            On_SimpleTap(new Gesture());
        }

	}

	void Update () {

		scoreText.text = string.Empty + (int)Variables.Score;
		coinsText.text = string.Empty + Variables.coinsTaken;

        if (Variables.start == true) {
            startPanel.SetActive(false);
			// Score rises 10 per second of running; at 60 frames per second that is about 0.167
			// per frame.
			Variables.Score += 10 * Time.deltaTime;	
		}
			
		if (Variables.saved) {

			// A save cancels the pending game-over reload, then grants a fixed 5-second shield.
			CancelInvoke ("reload");
			Variables.saved = false;

            Variables.shieldOn = true;
			shieldParticle.SetActive (true);
			CancelInvoke ("endShield");
			Invoke ("endShield", 5);
			// The bar is set to show the 5 seconds of save shield; if it is not shown yet it takes
			// the next free slot, and if it is shown it keeps its slot.
			shieldTimer = 5;

			if (!shieldSl.IsActive ()) {
				numberOfActivePowerUps += 1;

				if (numberOfActivePowerUps == 1) 
					firstSlider = shieldSl;
				else if (numberOfActivePowerUps == 2)
					secondSlider = shieldSl;
				else if (numberOfActivePowerUps == 3)
					thirdSlider = shieldSl;
				
			}

			shieldSl.gameObject.SetActive (true);
			CancelInvoke ("disableMagnet");
			CancelInvoke ("speedDown");
		
		}


		// Setting menuActive makes On_SimpleTap ignore taps while the exit panel is open.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Variables.menuActive = true;
			exitPanel.SetActive (true);
		}

		if (!Variables.Lost && Variables.start) {
			
			// Keyboard controls mirror On_SwipeEnd but do not wait for startAnimationEnded;
			// Grounded blocks a second jump until a platform contact sets it again.
			if (Input.GetKeyDown ("w") && Grounded) {
				Grounded = false;
				Variables.grounded = false;
				avatar.GetComponent<Animator> ().Play ("jump");
				transform.Translate (new Vector3 (0, 1, 0));
				GetComponent<Rigidbody> ().AddForce (0, jumpForce, 0);
			}

			if (Input.GetKeyDown ("s")) {
				Variables.sliding = true;

					GetComponent<Rigidbody> ().AddForce (0, -jumpForce, 0);

                avatar.GetComponent<Animator> ().Play ("Slide");	
				// The slide halves the first child BoxCollider's height and lowers its center;
				// ReSizeCollider restores the full size 0.8 seconds later.
				GetComponentsInChildren<BoxCollider> () [0].size = new Vector3(1,0.5f,0.99f);
				GetComponentsInChildren<BoxCollider> () [0].center = new Vector3(0,-0.2f,0);
				Invoke ("ReSizeCollider", 0.8f);
			}
				
		}
			
			
		else {
			
			// After a loss, or before the start, any running power-up is ended at once, along with
			// its bar slot and its pending end.
			if (magnetPowerUp.activeSelf) {
				magnetPowerUp.SetActive (false);
				CancelInvoke ("disableMagnet");
				disableMagnet ();
			}

			if (speedParticle.activeSelf) {
				speedParticle.SetActive (false);
				CancelInvoke ("speedDown");
				speedDown ();
			}

			if (shieldParticle.activeSelf) {
				shieldParticle.SetActive (false);
				CancelInvoke ("endShield");
				endShield ();
			}

			// The flag raised by an obstacle hit is handled once; this branch runs because the hit
			// also set Lost.
			if (Variables.activateSaveBar) {
                
				activateSaveBar ();
				Variables.activateSaveBar = false;
			}


			if (saveMeBarActive) {
             
				// Fill is the remaining fraction of 3 seconds, e.g. 1.5 seconds left gives 0.5;
				// the panel hides at zero, and reload still comes a second later.
				loadingBar.GetComponent<Image> ().fillAmount = (saveMeCurrentLoadingTime / saveMeLoadingTimer);
				saveMeCurrentLoadingTime -= Time.deltaTime;
				if (saveMeCurrentLoadingTime <= 0) {
					saveMePanel.gameObject.SetActive (false);
					saveMeBarActive = false;
				}
			}
		}

		if (gameOverPanel.activeSelf) {

			// Each frame adds Score/10 + 1, so the count ends in about ten frames. For Score 250
			// the step is 26: it shows 0, 26, 52 and so on up to 234, then 260 passes 250 and the
			// exact 250 is shown. These steps do not use deltaTime, so they still advance after
			// reload sets timeScale to zero.
			if (scoreTextIncrement < Variables.Score) {
				goScoreText.text = string.Empty + scoreTextIncrement;
				scoreTextIncrement += (int)((Variables.Score / 10) + 1);

				GetComponent<AudioSource>().clip = tickSound;
				GetComponent<AudioSource>().PlayOneShot(tickSound);

			} else
				goScoreText.text = string.Empty + (int)Variables.Score;

			if (coinTextIncrement < Variables.coinsTaken) {
				goCoinText.text = string.Empty + coinTextIncrement;
				coinTextIncrement += (Variables.coinsTaken / 10) + 1;
			} else
				goCoinText.text = string.Empty + Variables.coinsTaken;
			

			if (totalCoinsIncrement < Variables.totalCoins) {
				totalCoinsText.text = string.Empty + totalCoinsIncrement;
				totalCoinsIncrement += (Variables.totalCoins / 10) + 1;
			} else
				totalCoinsText.text = string.Empty + Variables.totalCoins;

			if (gemsTextIncrement < Variables.gems) {
				gemsText.text = string.Empty + gemsTextIncrement;
				// Gems count up by one per frame, so large gains take longer to show.
				gemsTextIncrement++;
			} else
				gemsText.text = string.Empty + Variables.gems;
		}

		// The newest bar sits at the base position and each older one sits 15 units higher. With
		// no bars active, nothing is moved.
		if (numberOfActivePowerUps == 1)
			firstSlider.GetComponent<RectTransform> ().position = sliderPosition.position;
		else if (numberOfActivePowerUps == 2) {
			firstSlider.GetComponent<RectTransform> ().position = new Vector3 (sliderPosition.position.x, sliderPosition.position.y + 15, sliderPosition.position.z);
			secondSlider.GetComponent<RectTransform> ().position = sliderPosition.position;
		} else if (numberOfActivePowerUps == 3) {
			firstSlider.GetComponent<RectTransform> ().position = new Vector3 (sliderPosition.position.x, sliderPosition.position.y + 30, sliderPosition.position.z);
			secondSlider.GetComponent<RectTransform> ().position = new Vector3 (sliderPosition.position.x, sliderPosition.position.y + 15, sliderPosition.position.z);
			thirdSlider.GetComponent<RectTransform> ().position = sliderPosition.position;
		}
			

		if (magnetPowerUp.active) {
			magnetTimer -= Time.deltaTime;
		}
		if (speedParticle.active)
		{
			speedTimer -= Time.deltaTime;
		}
		if (shieldParticle.active) {
			shieldTimer -= Time.deltaTime;
		}

		

		// Each bar shows the seconds left; the slider maxima were set from the saved durations in
		// Start.
		speedSl.value = speedTimer;
		shieldSl.value = shieldTimer;
		magnetSl.value = magnetTimer;

	}

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag == "Platform") {
			Variables.grounded = true;
			Grounded = true;
			// Landing on a platform's child collider records the parent as the current platform; a
			// platform without a parent is recorded as itself.
			if (other.gameObject.transform.parent != null)
				Variables.currentPlatform = other.gameObject.transform.parent.gameObject;
			else
				Variables.currentPlatform = other.gameObject;
		}
		
	}

	void OnTriggerEnter (Collider other) {

		// A hit ends the run only once and only without a shield; the Lost flag sends Update into
		// the branch that shows the save offer.
		if (other.gameObject.tag == "Obstacle" && !Variables.Lost && !Variables.shieldOn) {
			Variables.Lost = true;
			Variables.activateSaveBar = true;
		}

		if (other.gameObject.tag == "Platform") {
			Grounded = true;
			Variables.grounded = true;
			Variables.currentPlatform = other.gameObject;
			
		}

		if (other.gameObject.tag == "Magnet") {
			GetComponent<AudioSource>().clip = powerUpSound;
			GetComponent<AudioSource>().PlayOneShot(powerUpSound);
			Destroy (other.gameObject);
			magnetPowerUp.active = true;

			magnet.SetActive (true);

			// Picking up a magnet while one is running cancels the pending end and schedules a new
			// one, so there is only ever one pending disableMagnet and the full time restarts.
			CancelInvoke ("disableMagnet");
			Invoke ("disableMagnet", maxMagnetTimer);
			magnetTimer = maxMagnetTimer;

			if (!magnetSl.IsActive ()) {
				numberOfActivePowerUps += 1;

				if (numberOfActivePowerUps == 1)
					firstSlider = magnetSl;
				else if (numberOfActivePowerUps == 2)
					secondSlider = magnetSl;
				else if (numberOfActivePowerUps == 3)
					thirdSlider = magnetSl;
			}

			magnetSl.gameObject.SetActive (true);

		}


		if (other.gameObject.tag == "Shield") {
			GetComponent<AudioSource>().clip = powerUpSound;
			GetComponent<AudioSource>().PlayOneShot(powerUpSound);
			Destroy (other.gameObject);
			shieldOn = true;
			Variables.shieldOn = true;
            shieldParticle.active = true;

			CancelInvoke ("endShield");
			Invoke ("endShield", maxShieldTimer);
			shieldTimer = maxShieldTimer;


			if (!shieldSl.IsActive ()) {
				numberOfActivePowerUps += 1;

				if (numberOfActivePowerUps == 1) 
					firstSlider = shieldSl;
				else if (numberOfActivePowerUps == 2)
					secondSlider = shieldSl;
				else if (numberOfActivePowerUps == 3)
					thirdSlider = shieldSl;

			}


			shieldSl.gameObject.SetActive (true);
		}

		if (other.gameObject.tag == "Speed") {
			GetComponent<AudioSource>().clip = powerUpSound;
			GetComponent<AudioSource>().PlayOneShot(powerUpSound);
			Destroy (other.gameObject);
            speedParticle.active = true;
			// The 1.5 multiplier is applied only when speed is not already up, so a second pickup
			// extends the time without compounding it; e.g. runSpeed 10 becomes 15, and speedDown
			// brings it back to 10.
			if (!Variables.speedUp) {
				jumpForce *= 1.5f;
                sceneManager.GetComponent<Runner_SceneManager>().speed *= 1.5f;
            }
			Variables.speedUp = true;
			CancelInvoke ("speedDown");

			Invoke ("speedDown", maxSpeedTimer);
			speedTimer = maxSpeedTimer;

			if (!speedSl.IsActive ()) {
				numberOfActivePowerUps += 1;

				if (numberOfActivePowerUps == 1)
					firstSlider = speedSl;
				else if (numberOfActivePowerUps == 2)
					secondSlider = speedSl;
				else if (numberOfActivePowerUps == 3)
					thirdSlider = speedSl;
			}

			speedSl.gameObject.SetActive (true);

		}
	}


	void ReSizeCollider() {
		Variables.sliding = false;
		GetComponentsInChildren<BoxCollider> () [0].size = new Vector3(1,0.99f,0.99f);
		GetComponentsInChildren<BoxCollider> () [0].center = new Vector3(0,0f,0);
	}

	void trueGround() {
		Grounded = true;
	}

	/// <summary>
	/// Shows only the character at the saved index and makes it the avatar; if the index is out of
	/// range, every character is hidden and avatar keeps its old value.
	/// </summary>
	public void swapPlayer(){
        Variables.selectedIndex = PlayerPrefs.GetInt("SelectedIndex");
        for (int i = 0; i < characters.Length; i++)
		{
			if (i == Variables.selectedIndex)
			{
				characters[i].SetActive(true);
				avatar = characters[i];
			}
			else
				characters[i].SetActive(false);
		}
	} 

	void On_SwipeEnd(Gesture gesture)
	{

        Debug.Log("Swipe Ended");

        // Swipes count only during a live run and after startAnimationEnded, which Start clears;
        // the direction is found by matching text in the swipe value's name.
        if (!Variables.Lost && Variables.start && Variables.startAnimationEnded)
        {

            if (gesture.swipe.ToString().Contains("Up") && Grounded)
			{
				Grounded = false;
				Variables.grounded = false;
                avatar.GetComponent<Animator> ().Play ("jump");
                transform.Translate (new Vector3 (0, 1, 0));
                GetComponent<Rigidbody>().AddForce(0,jumpForce, 0);
			}

            if (gesture.swipe.ToString().Contains("Down"))
			{
				
				Variables.sliding = true;

				GetComponent<Rigidbody>().AddForce(0,-jumpForce,0);

				avatar.GetComponent<Animator> ().Play ("Slide");
                GetComponentsInChildren<BoxCollider>()[0].size = new Vector3(1, 0.5f, 0.99f);
                GetComponentsInChildren<BoxCollider>()[0].center = new Vector3(0, -0.2f, 0);
                Invoke("ReSizeCollider", 0.8f);

			}

		}

	}


    private void On_SimpleTap(Gesture gesture)
    {
        if (!Variables.menuActive)
        {
            startPanel.SetActive(false);

            // The first tap before the run turns the avatar, plays Punch, shows the HUD and
            // schedules startRun for 1 second later. startAnimationInitiated stops more taps from
            // scheduling it again.
            if (!Variables.start && !Variables.startAnimationInitiated && !Variables.Lost)
            {
                avatar.transform.Rotate(0, 90, 0);
                avatar.GetComponent<Animator>().Play("Punch");
                Variables.startAnimationInitiated = true;
                hudPanel.SetActive(true);
                Invoke("startRun", 1f);
            }
        }
      
    }

	/// <summary>
	/// Called by Invoke from the first tap; it lets Update add score and move the world at
	/// runSpeed.
	/// </summary>
	void startRun() {
		Variables.start = true;
		sceneManager.GetComponent<Runner_SceneManager>().speed = runSpeed;
	}

	void disableMagnet() {
        magnetPowerUp.active = false;
		magnet.SetActive (false);
		magnetSl.gameObject.SetActive (false);
		numberOfActivePowerUps -= 1;

		// When one bar ends, the slots after it move down one so the stack has no gaps.
		if (numberOfActivePowerUps == 1 && firstSlider == magnetSl)
			firstSlider = secondSlider;
		else if (numberOfActivePowerUps == 2 && thirdSlider != magnetSl) {
			if (firstSlider == magnetSl)
				firstSlider = secondSlider;
			secondSlider = thirdSlider;
		}

		// The timer resets so the bar starts full the next time it is shown.
		magnetTimer = powerUpTime;
	}
	/// <summary>
	/// Clears Variables.shieldOn, the flag OnTriggerEnter checks before an obstacle ends the run;
	/// the slots close up the same way as in disableMagnet.
	/// </summary>
	public void endShield() {

		Variables.shieldOn = false;
		shieldParticle.active = false;
		shieldSl.gameObject.SetActive (false);
		numberOfActivePowerUps -= 1;

		if (numberOfActivePowerUps == 1 && firstSlider == shieldSl)
			firstSlider = secondSlider;
		else if (numberOfActivePowerUps == 2 && thirdSlider != shieldSl) {
			if (firstSlider == shieldSl)
				firstSlider = secondSlider;
			secondSlider = thirdSlider;
		}

		shieldTimer = powerUpTime;
	}

	void speedDown()
    {
        Variables.speedUp = false;
        speedParticle.active = false;


        // Undoes the 1.5 multiplier from the speed pickup on both jumpForce and world speed.
        // Update also calls this when the run stops, so speed drops back at once.
        jumpForce /= 1.5f;
         sceneManager.GetComponent<Runner_SceneManager>().speed /= 1.5f;
        speedSl.gameObject.SetActive(false);
		numberOfActivePowerUps -= 1;

		if (numberOfActivePowerUps == 1 && firstSlider == speedSl)
			firstSlider = secondSlider;
		else if (numberOfActivePowerUps == 2 && thirdSlider != speedSl) {
			if (firstSlider == speedSl)
				firstSlider = secondSlider;
			secondSlider = thirdSlider;
		}

		speedTimer = powerUpTime;
	}

	void activateSaveBar() {
		// The gem price doubles with each save: 2 to the power numberOfTimesSaved gives 1, 2, 4
		// and so on.
		gemsRequiredText.GetComponent<Text> ().text = string.Empty + Mathf.Pow (2, Variables.numberOfTimesSaved);
		gemsAvailableText.GetComponent<Text> ().text = string.Empty + Variables.gems;
		saveMePanel.gameObject.SetActive (true);
		saveMeCurrentLoadingTime = saveMeLoadingTimer;
		saveMeBarActive = true;
		// Game over comes 4 seconds after the offer, one second after the 3-second bar empties.
		// Saving in that window triggers CancelInvoke("reload") in Update, which drops this pending call.
		Invoke ("reload", 4);
	}




	void reload() {
		Variables.numberOfTimesLost += 1;


		// Every fourth loss shows the rate panel until "Rated" is stored as 1; e.g. the 4th and
		// 8th losses show it.
		if (Variables.numberOfTimesLost % 4 == 0 && PlayerPrefs.GetInt ("Rated") != 1) {

			ratePanel.SetActive (true);

		}

		Variables.Lost = false;
		gameOverPanel.SetActive (true);
		hudPanel.SetActive (false);
		// With timeScale at zero, Time.deltaTime and Invoke timers stop, but Update keeps running,
		// so the game-over counters still climb.
		Time.timeScale = 0;
	}	
}
