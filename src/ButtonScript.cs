/*
 * Drives the menu and in-game UI buttons. Each public handler toggles panels, updates flags in the
 * static Variables class and plays a click through playAudio. Start applies the saved Sound and
 * Music preferences to the buttons and audio sources, and the two toggle handlers flip the same
 * state and save it back. Pause freezes time with Time.timeScale, and the resume, home and replay
 * handlers set it back to 1. Several handlers clear Variables.menuActive after a delay through
 * MenuNotActive, and some show an interstitial and then queue the next one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class ButtonScript : MonoBehaviour {

	public GameObject playerPanel;
	public GameObject startPanel;
	public GameObject shopPanel;
	public GameObject settingsPanel;
	public GameObject pausePanel;
	public GameObject gameOverPanel;
	public GameObject hudPanel;
	public GameObject characterScroller;
	public GameObject exitPanel;
	public GameObject storeSubPanel;
	public GameObject upgradeSubPanel;
	public GameObject coinErrorPanel;
	public GameObject gemErrorPanel;
	public GameObject ratePanel;
	public GameObject saveMePanel;
	public Text gemsAvailable;
	public Text coinsAvailable;
	public Sprite soundOff;
	public Sprite soundOn;
	public Sprite musicOn;
	public Sprite musicOff;
	public Button musicButton;
	public Button soundButton;
	public Button upgradeButton;
	public Button storeButton;
	public Button pauseMenuSoundButton;
	public Button pauseMenuMusicButton;
	public GameObject audioManager;
	public AudioClip cl;
	public GameObject player;
	public GameObject enemy;
	public Sprite upgradeOff;
	public Sprite upgradeOn;
	public Sprite storeOff;
	public Sprite storeOn;

	// Use this for initialization
	void Start () {
		AdmobAd.Instance().LoadInterstitialAd (true);
		// PlayerPrefs.GetInt returns 0 for a missing key, so sound counts as off until
		// soundButtonScript has saved a 1.
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			Variables.soundOn = false;
			soundButton.image.sprite = soundOff;
			pauseMenuSoundButton.image.sprite = soundOff;
			player.GetComponent<AudioSource> ().enabled = false;
			enemy.GetComponent<AudioSource> ().enabled = false;
			// Deactivating audioManager also silences playAudio, because the click's AudioSource
			// lives on that object.
			audioManager.SetActive (false);
		} else {
			Variables.soundOn = true;
			pauseMenuSoundButton.image.sprite = soundOn;
			player.GetComponent<AudioSource> ().enabled = true;
			enemy.GetComponent<AudioSource> ().enabled = true;
			audioManager.SetActive (true);
		}


		// Music is read the same way, but it only switches the main camera's AudioSource.
		if (PlayerPrefs.GetInt ("Music") == 0) {
			Variables.musicOn = false;
			musicButton.image.sprite = musicOff;
			pauseMenuMusicButton.image.sprite = musicOff;
			Camera.main.GetComponent<AudioSource> ().enabled = false;
		} else {
			Variables.musicOn = true;
			musicButton.image.sprite = musicOn;
			pauseMenuMusicButton.image.sprite = musicOn;
			Camera.main.GetComponent<AudioSource> ().enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playerButton(){
		Variables.menuActive = true;
		settingsPanel.SetActive (false);
		startPanel.SetActive (false);
		playerPanel.SetActive (true);
		// The currency labels are refreshed from Variables each time this panel opens.
		gemsAvailable.text = "" + Variables.gems;
		coinsAvailable.text = "" + Variables.totalCoins;
		characterScroller.SetActive (true);
		playAudio ();
	}

	public void shopButton(){
		Variables.menuActive = true;
		settingsPanel.SetActive (false);
		startPanel.SetActive (false);
		shopPanel.SetActive (true);
		playAudio ();
	}

	public void settingsButton(){
		Variables.menuActive = true;
		settingsPanel.SetActive (true);
		playAudio ();
	}

	public void homeButton(){
        settingsPanel.SetActive (false);
		playerPanel.SetActive (false);
		shopPanel.SetActive (false);
		startPanel.SetActive (true);
		characterScroller.SetActive (false);
		// menuActive is cleared half a second later rather than at once, so the flag stays set
		// briefly after the menu closes.
		Invoke ("MenuNotActive", 0.5f);
		playAudio ();
        // Shows the loaded interstitial, then requests the next one so it is ready for the
        // following call.
        AdmobAd.Instance().ShowInterstitialAd();
        AdmobAd.Instance().LoadInterstitialAd(true);
    }

	public void pauseButton(){
		Variables.menuActive = true;
		// A timeScale of 0 freezes scaled-time movement and physics until a resume, home or replay
		// handler sets it back to 1.
		Time.timeScale = 0;
		pausePanel.SetActive (true);
		playAudio ();
	}

	public void pauseMenuHomeButton(){
        // timeScale is global and survives a scene load, so it must be 1 before the reload or the
        // new scene would start frozen.
        Time.timeScale = 1;
        Variables.Lost = false;
		Variables.start = false;
		hudPanel.SetActive (false);
		startPanel.SetActive (true);
		Variables.menuActive = false;
		playAudio ();
		// The ad is skipped while either Variables.playButton or Variables.homeButton is true;
		// playButtonExtraProperty sets the former.
		if (Variables.playButton == false && Variables.homeButton == false) {
			AdmobAd.Instance ().ShowInterstitialAd ();
			AdmobAd.Instance ().LoadInterstitialAd (true);
        }
        // Reloads the active scene by its build index. Static fields in Variables keep their
        // values across the reload, which is why the flags above are set first.
        SceneManager.LoadSceneAsync(Application.loadedLevel);
	}

	public void pauseMenuResumeButton(){
        Time.timeScale = 1;
        pausePanel.SetActive (false);
		Variables.menuActive = false;
		playAudio ();
	}

	public void playButtonExtraProperty(){
        Time.timeScale = 1;
        Variables.Lost = false;
		Variables.start = false;
		hudPanel.SetActive (false);
		gameOverPanel.SetActive (false);
		startPanel.SetActive (true);
		Variables.menuActive = false;
		playAudio ();
		// Set before the reload so that pauseMenuHomeButton later skips its interstitial.
		Variables.playButton = true;
        SceneManager.LoadSceneAsync(Application.loadedLevel);
    }

	public void homeButtonExtraProperty(){
        Time.timeScale = 1;
		Variables.Lost = false;
		Variables.start = false;
		hudPanel.SetActive (false);
		gameOverPanel.SetActive (false);
		startPanel.SetActive (true);
		Variables.menuActive = false;
		playAudio ();
        SceneManager.LoadSceneAsync(Application.loadedLevel);
    }



	/// <summary>
	/// This is the target of the delayed Invoke calls, which find it by name, so renaming it breaks
	/// those calls.
	/// </summary>
	void MenuNotActive () {
		Variables.menuActive = false;
	}

	public void soundButtonScript(){
		// Each branch keeps both sound buttons, the saved preference and the audio sources in step
		// with Variables.soundOn.
		if (Variables.soundOn) {
			soundButton.image.sprite = soundOff;
			pauseMenuSoundButton.image.sprite = soundOff;
			Variables.soundOn = false;
			PlayerPrefs.SetInt ("Sound", 0);
			player.GetComponent<AudioSource> ().enabled = false;
			enemy.GetComponent<AudioSource> ().enabled = false;
			audioManager.SetActive (false);
		} else {
			soundButton.image.sprite = soundOn;
			pauseMenuSoundButton.image.sprite = soundOn;
			Variables.soundOn = true;
			PlayerPrefs.SetInt ("Sound", 1);
			player.GetComponent<AudioSource> ().enabled = true;
			enemy.GetComponent<AudioSource> ().enabled = true;
			audioManager.SetActive (true);
			// The click plays only in this branch, after audioManager is active again.
			playAudio ();
		}
	}

	public void musicButtonScript(){
		if (Variables.musicOn) {
			musicButton.image.sprite = musicOff;
			pauseMenuMusicButton.image.sprite = musicOff;
			Variables.musicOn = false;
			PlayerPrefs.SetInt ("Music", 0);
			Camera.main.GetComponent<AudioSource> ().enabled = false;
			playAudio ();
		} else {
			musicButton.image.sprite = musicOn;
			pauseMenuMusicButton.image.sprite = musicOn;
			Variables.musicOn = true;
			PlayerPrefs.SetInt ("Music", 1);
			Camera.main.GetComponent<AudioSource> ().enabled = true;
			playAudio ();
		}
	}

	public void upgradeButtonScript(){
		upgradeSubPanel.SetActive (true);
		storeSubPanel.SetActive (false);
		upgradeButton.image.sprite = upgradeOn;
		storeButton.image.sprite = storeOff;
		playAudio ();
	}

	public void storeButtonScript(){
		storeSubPanel.SetActive (true);
		upgradeSubPanel.SetActive (false);
		upgradeButton.image.sprite = upgradeOff;
		storeButton.image.sprite = storeOn;
		playAudio ();
	}

	public void exitYesButton(){
		Application.Quit ();
	}

	public void exitNoButton(){
		exitPanel.SetActive (false);
		Invoke ("MenuNotActive", 0.5f);
		playAudio ();
        AdmobAd.Instance().ShowInterstitialAd();
        AdmobAd.Instance().LoadInterstitialAd(true);
	}

	public void playAudio(){
		// PlayOneShot plays cl without interrupting other sounds on the same source.
		audioManager.GetComponent<AudioSource> ().clip = cl;
		audioManager.GetComponent<AudioSource> ().PlayOneShot (cl);
	}

	public void coinErrorCrossButtonScript(){
		playAudio ();
		coinErrorPanel.SetActive (false);
		gemErrorPanel.SetActive (false);
		// The character scroller is turned back on only when the player panel is showing.
		if (playerPanel.activeSelf == true) {
			characterScroller.SetActive (true);
		}
		// Sets timeScale to 1 whatever it was, so closing an error also unfreezes a paused game.
		Time.timeScale = 1;
	}

	public void saveMeButton(){
		// The price doubles with each save, as activateSaveBar shows it: 1, 2, 4...
		int price = (int)Mathf.Pow (2, Variables.numberOfTimesSaved);
		// With numberOfTimesSaved at 3 the price is 8. Holding 10 gems leaves 2, which are saved
		// to PlayerPrefs, and the count becomes 4, so the next save costs 16. With 7 gems nothing
		// is spent and the gem error panel opens.
		if (Variables.gems >= price) {
			Variables.gems -= price;
			PlayerPrefs.SetInt ("Gems", Variables.gems);
			Variables.numberOfTimesSaved += 1;
			Variables.Lost = false;
			// Lost is cleared and saved is raised for the game code that reads them.
			Variables.saved = true;
			saveMePanel.SetActive (false);
			playAudio ();
		} else {
			gemErrorPanel.SetActive (true);
		}
	}

	public void rateButtonScript(){
		// Rated is stored as 1 here, while rateLaterButtonScript only hides the panel and saves
		// nothing.
		PlayerPrefs.SetInt ("Rated", 1);
		playAudio ();
		ratePanel.SetActive (false);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.runnergame&hl=en");
	}

	public void rateLaterButtonScript(){
		ratePanel.SetActive (false);
		playAudio ();
	}

	public void moreGamesButtonScript(){
		Variables.menuActive = true;
		// menuActive stays set for one second while the store page opens.
		Invoke ("MenuNotActive", 1f);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=EXAMPLE+STUDIO");
		playAudio ();
	}

    public void showAdUnity() {
        // Falls back to the AdMob interstitial when no Unity Ads ad is ready.
        if (Advertisement.isReady())
        {
            Advertisement.Show();
        }
        else {
            AdmobAd.Instance().ShowInterstitialAd();
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
    }
}
