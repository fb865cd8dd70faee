/*
 * Drives the in-level HUD: it restores the saved sound setting and hides the fade screen after 1.5
 * seconds, pauses and resumes by setting Time.timeScale, and shows the end panel in its win, buy
 * or lose layout. The freeze power-up pauses spawning and slows every robot in Robot.robots,
 * ReturnSpeed restores them after StaticVariables.FreezeTime, and PowerUpsUI.Timer runs the
 * cooldown alongside. Replay, home, level select, next level and skill store all change scene
 * through Application.LoadLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Pause and Unpause reach pauseGO through it.
    /// </summary>
    public static GameUI instance;
    public GameObject fadeScreen;

    [Header("Stats")]
    public Slider healthSlider;
    public Slider armorSlider;
    public Text levelText;
	public Text moneyText;

    [Header("PowerUps")]
    public Image reloadSlider2;
    public PowerUpsUI freeze;
    public PowerUpsUI airstrike;

    [Header("Menu")]
    public EndGameWindow endWindow;
    public GameObject pauseGO;
    public SoundButton soundButton;

    [HideInInspector]
    public CanvasScaler scaler;
    [HideInInspector]
    public RectTransform rect;

    bool isPause=false;

	void Awake()
	{
		instance = this;
	}

    IEnumerator Start()
    {
    	// Sound is stored as 1 for on or 0 for off and defaults to on; the same integer serves as
    	// the listener volume.
    	int vol = PlayerPrefs.GetInt(Prefs.Sound, 1);
        AudioListener.volume = vol;
        soundButton.image.sprite = vol==1?soundButton.onSprite:soundButton.offSprite;
        scaler = gameObject.GetComponent<CanvasScaler>();
        rect = (RectTransform)transform;
        yield return new WaitForSeconds(1.5f);
        fadeScreen.SetActive(false);
    }

    public void PressReplay()
    {
        SoundsManager.Instance.PlayButton();
        Application.LoadLevel(Application.loadedLevel);
    }

    public void PressHome()
    {
        SoundsManager.Instance.PlayButton();
        Application.LoadLevel(0);
    }

    public void PressLevels()
    {
        Application.LoadLevel(Scenes.SelectLevel);
    }

    /// <summary>
    /// win and buy select one of three layouts: a win without buy shows the next button, a win with
    /// buy shows the buy panel instead, and a loss shows retry and the lose text; buy has no effect
    /// when win is false.
    /// </summary>
    public void EndGame(bool win, bool buy=false)
    {
        endWindow.panel.SetActive(true);
        endWindow.winText.SetActive(win);
        endWindow.nextButton.SetActive(win && !buy);
        endWindow.buyPanel.SetActive(win && buy);
        endWindow.retryButtun.SetActive(!win);
        endWindow.loseText.SetActive(!win);
    }

    public void PressNextLevel()
    {
        SoundsManager.Instance.PlayButton();

        // Levels below 12 advance in place by reloading the current scene with CurrentLevel
        // incremented; from level 12 the player goes back to level select.
        if (StaticVariables.CurrentLevel < 12)
        {
            StaticVariables.CurrentLevel++;
            SaveData.instance.SetSave(Prefs.LastAreaPlayed, (int)StaticVariables.CurrentLevelType);
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            // After the last level the following area type is saved as last played, except
            // iceland, which is saved unchanged instead of incremented.
            if(StaticVariables.CurrentLevelType!=LevelType.iceland)
            	SaveData.instance.SetSave(Prefs.LastAreaPlayed, (int)StaticVariables.CurrentLevelType + 1);
		   else
			    SaveData.instance.SetSave(Prefs.LastAreaPlayed, (int)StaticVariables.CurrentLevelType);
            Application.LoadLevel(Scenes.SelectLevel);
        }
    }
	
	public void FinishGame()
    {
        LevelManager.Instance.WinGame();
    }

    public void LoadSkillStore()
    {
		SoundsManager.Instance.PlayButton();
        Application.LoadLevel(Scenes.SkillsStore);
    }

    void Update()
    {
        // Escape toggles pause, but pausing is refused while the player is dead.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isPause)
            {
                if(!Player.Instance.isDead)
                    Pause();
            }
            else if (isPause)
                Unpause();
        }
    }

    public void Pause()
    {
        isPause = true;
        instance.pauseGO.SetActive(true);
        // With timeScale 0, Time.deltaTime is 0 and WaitForSeconds does not advance, so power-up
        // cooldowns and ReturnSpeed stand still until Unpause.
        Time.timeScale = 0;
    }
    public void Unpause()
    {
        isPause = false;
        instance.pauseGO.SetActive(false);
        Time.timeScale = 1;
    }

    public void TriggerSound()
    {
        int state = PlayerPrefs.GetInt(Prefs.Sound, 1);
        // Flips 1 to 0 and 0 to 1; any stored value other than 1 also becomes 1.
        state = state == 1 ? 0 : 1;
        AudioListener.volume = state;
        soundButton.image.sprite = state == 1 ? soundButton.onSprite : soundButton.offSprite;
        PlayerPrefs.SetInt(Prefs.Sound, state);
    }

    public void Reload()
    {
        Player.Instance.Reload();
    }

    public void Freeze()
    {
        // ready stays false while the cooldown from the previous use runs, so presses during it do
        // nothing.
        if (freeze.ready)
        {
            LevelManager.Instance.PauseSpawn();
            foreach (Robot robot in Robot.robots)
            {
                // Speed drops to 0.01, not zero, and animation stops; ReturnSpeed later sets
                // normalSpeed and animator speed 1.
                robot.speed = 0.01f;
                robot.animator.speed = 0;
				robot.canShoot = false;
                if (robot.freezeparticle != null)
                {
                    robot.freezeparticle.Play();
                }
            }
            // Both coroutines start together: with FreezeTime 3 and FreezeReload 12, robots
            // recover after 3 seconds and the button is ready again after about 12.
            StartCoroutine(ReturnSpeed());
            GameSoundManager.instance.PlayFreeze();
            StartCoroutine(freeze.Timer(StaticVariables.FreezeReload));
        }
    }

    IEnumerator ReturnSpeed()
    {
        yield return new WaitForSeconds(StaticVariables.FreezeTime);
        // Walks the robot list as it stands when the freeze ends, not the list that was frozen.
        foreach (Robot r in Robot.robots)
        {
			r.canShoot=true;
            r.speed = r.normalSpeed;
            r.animator.speed = 1;
            if (r.freezeparticle != null)
            {
                r.freezeparticle.Clear();
            }
        }
        LevelManager.Instance.UnPauseSpawn();
    }

    public void AirStrike()
    {
        // Only reveals the target area; the cooldown is not started here but through
        // ReloadAirStrike.
        if(airstrike.ready)
            CanvasCamera.instance.AirStrikeArea.gameObject.SetActive(true);
    }

    public void ReloadAirStrike()
    {
        StartCoroutine(airstrike.Timer(StaticVariables.StrikeReload));
    }

}

[System.Serializable]
public class PowerUpsUI
{
    public Button button;
    public Image timer;
    public AudioSource timerDoneAudio;
    public bool used=false;
    public bool ready=true;

    public void TurnOn()
    {
        button.interactable = true;
        timer.fillAmount = 0;
        used = false;
        ready = true;
    }

    public void TurnOff()
    {
        timer.fillAmount = 1;
        used = true;
        ready = false;
    }

    /// <summary>
    /// Adds Time.deltaTime to t every frame and drains the overlay from 1 toward 0: with time 12,
    /// at t=3 fillAmount is 1-3/12=0.75. TurnOff runs first and TurnOn only after the loop, so
    /// ready is false for the whole countdown.
    /// </summary>
    public IEnumerator Timer(float time)
    {
        TurnOff();
        float t = 0;
        while (t <= time)
        {
            t += Time.deltaTime;
            timer.fillAmount = 1-(t/time);
            yield return new WaitForEndOfFrame();
        }
        TurnOn();
        if(timerDoneAudio!=null)
            timerDoneAudio.Play();
    }
}

[System.Serializable]
public class EndGameWindow
{
    public GameObject panel;
    public GameObject winText;
    public GameObject nextButton;
    public GameObject buyPanel;
    public GameObject retryButtun;
    public GameObject loseText;
}

[System.Serializable]
public class SoundButton
{
    public Image image;
    public Sprite onSprite;
    public Sprite offSprite;
}
