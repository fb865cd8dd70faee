/*
 * Main menu controller: applies the saved sound setting and its button sprite on start, quits on
 * Escape, and loads the level select or skills store scene from buttons.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainMenuManager : MonoBehaviour
{
	public SoundButton soundButton;
	private void Start()
	{
		int sound = PlayerPrefs.GetInt (Prefs.Sound, 1);
		AudioListener.volume = sound;
		
		soundButton.image.sprite = sound == 1 ? soundButton.onSprite : soundButton.offSprite;
	}
	private void Update() 
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
            Application.Quit();
        }
	}
	
	public void PlayButton ()
	{
		SoundsManager.Instance.PlayButton ();
		Application.LoadLevel (Scenes.SelectLevel);
	}
	public void LoadSkillStore ()
	{
		SoundsManager.Instance.PlayButton ();
		Application.LoadLevel (Scenes.SkillsStore);
	}
	
	public void TriggerSound()
	{
		SoundsManager.Instance.PlayButton ();
		int sound = PlayerPrefs.GetInt (Prefs.Sound, 1);
		// Flips between 1 and 0; any other stored value becomes 1.
		sound = sound == 1 ? 0 : 1;
		AudioListener.volume = sound;
		soundButton.image.sprite = sound == 1 ? soundButton.onSprite : soundButton.offSprite;
		// Persisted so the next Start picks up the new state.
		PlayerPrefs.SetInt (Prefs.Sound, sound);
	}
	
	public void RateUs()
	{
		Application.OpenURL ("market://details?id=YOUR_ID");
	}
}
