/*
 * Keeps one persistent sound player across scenes: later copies destroy themselves in Awake, and
 * after each load the kept copy plays the menu music in scene 0, level select and the skills store
 * and stops it elsewhere. Buttons reach PlayButton and PlayBuyButton through Instance.
 */
using UnityEngine;

[System.Serializable]
public class SoundEnumDict:ScriptableDictionary<SoundType,AudioSource>{}

public class SoundsManager : MonoBehaviour {

    public static SoundsManager Instance;
    public AudioSource buttonAudioSource;
	public AudioSource buttonBuy;
    public AudioSource MainMenuSound;

	void Awake()
	{
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
        	Instance = this;
            name = "SoundManager111";
            DontDestroyOnLoad(gameObject);
        }
	}

    void OnLevelWasLoaded(int level)
    {
        if (Instance != null)
        {
            // Only the kept instance handles the music; any other copy returns here.
            if (gameObject.GetInstanceID() != Instance.gameObject.GetInstanceID())
                return;
        }
        Debug.Log(name);
        if (level == 0 || Application.loadedLevelName == Scenes.SelectLevel || Application.loadedLevelName == Scenes.SkillsStore)
        {
            if (MainMenuSound != null)
            {
                // The isPlaying check keeps the music from restarting when moving between menu
                // scenes.
                if (!MainMenuSound.isPlaying)
                    MainMenuSound.Play();
            }
        }
        else
        {
            if (MainMenuSound != null)
            {
                if (MainMenuSound.isPlaying)
                    MainMenuSound.Stop();
            }
        }
    }

    public void PlayButton()
    {
        buttonAudioSource.Play();
    }
	
	public void PlayBuyButton()
    {
        buttonBuy.Play();
    }
}
