/*
 * Runs the main-menu profile screens for up to three named profiles, stored under the PlayerPrefs
 * keys profile1 to profile3 with the active name under currProfile. The first login fills slot 1,
 * adding a profile fills slot 2 and then slot 3, and picking a name button switches the active
 * profile. Each save goes through SaveProfile or ends with SaveData.SetCurrProfile, so SaveData
 * keeps its profile index in step. Nullify wipes every profile and the per-profile data.
 */
using UnityEngine;
using UnityEngine.UI;

public class Profiles : MonoBehaviour 
{
	public Text welcomeText;
	public GameObject playButtonGO;
	public GameObject skillStoreGO;
	public GameObject createProfileGO;
	public GameObject profileGO;
	public GameObject loginInputFieldGO;
	public GameObject okButtonGO;
	public GameObject changeProfileButtonGO;
	public GameObject changeProfilesGO;
	public GameObject loginNameButtonGO1;
	public GameObject loginNameButtonGO2;
	public GameObject loginNameButtonGO3;
	public GameObject changeLoginInputFieldGO;
	public GameObject addNewProfileButtonGO;
	public GameObject changeProfileOkGO;
	public GameObject backToMMButtonGO;
	public GameObject backToChangeProfileButtonGO;
	
	private string profileName1;
	private string profileName2;
	private string profileName3;
	
	private string currProfileName;

	private bool isProfilesOpen;
	private bool isChangeProfileOpen;

	/// <summary>
	/// When set in the inspector, Start wipes all profiles before the saved name is read.
	/// </summary>
	public bool nullifyProfiles;

	void Start()
	{
		if(nullifyProfiles)
			Nullify();

		currProfileName = PlayerPrefs.GetString ("currProfile");
	}
	
	/// <summary>
	/// Shows the logged-in main menu and hides both profile windows.
	/// </summary>
	private void LoginAlreadyCreatedMainMenu()
	{
		welcomeText.text = "welcome, " + currProfileName;
		playButtonGO.SetActive(true);
		skillStoreGO.SetActive(true);
		createProfileGO.SetActive(false);
		changeProfileButtonGO.SetActive(true);
		profileGO.SetActive(false);
		changeProfilesGO.SetActive(false);
	}

	public void PressCreateProfileButton()
	{
		SoundsManager.Instance.PlayButton();

		isProfilesOpen = true;
		profileGO.SetActive(true);
		// The name field appears only when firstPush is 0 or no current name is known.
		if(PlayerPrefs.GetInt("firstPush") == 0 || currProfileName == null)
		{
			loginInputFieldGO.SetActive(true);
		}
	}

	public void PressOkButton()
	{
		SoundsManager.Instance.PlayButton();
		// Only a player with no current name claims slot 1; otherwise OK just re-enters the menu
		// with that name.
		if(currProfileName == null || currProfileName == string.Empty)
		{
			currProfileName = profileName1 = loginInputFieldGO.GetComponent<InputField>().text;
			SaveProfile("profile1", profileName1);
		}
		LoginAlreadyCreatedMainMenu();
		SaveProfile("currProfile", currProfileName);
	}

	public void PressBackFromProfileWindow()
	{
		SoundsManager.Instance.PlayButton();
		
		isProfilesOpen = false;
		// A typed name, or a returning player's current one, logs in; else the window just closes.
		if(loginInputFieldGO.GetComponent<InputField>().text != string.Empty || !string.IsNullOrEmpty(currProfileName))
		{
			PressOkButton();
		}
		else
		{
			profileGO.SetActive(false);
		}
		SaveData.instance.SetCurrProfile();
	}

	public void PressChangeProfileButton()
	{
		SoundsManager.Instance.PlayButton();
		
		profileName1 = PlayerPrefs.GetString ("profile1");
		profileName2 = PlayerPrefs.GetString ("profile2");
		profileName3 = PlayerPrefs.GetString ("profile3");
		
		isChangeProfileOpen = true;
		changeProfilesGO.SetActive(true);
		ShowProfileNames();
	}

	/// <summary>
	/// Only reveals buttons, never hides them. The add button is hidden once slot 3 is filled, as
	/// no free slot is left.
	/// </summary>
	private void ShowProfileNames()
	{
		if(profileName1 != string.Empty)
		{
			loginNameButtonGO1.SetActive(true);
			loginNameButtonGO1.GetComponentInChildren<Text>().text = profileName1;
		}
		
		if(profileName2 != string.Empty)
		{
			loginNameButtonGO2.SetActive(true);
			loginNameButtonGO2.GetComponentInChildren<Text>().text = profileName2;
		}
		
		if(profileName3 != string.Empty)
		{
			loginNameButtonGO3.SetActive(true);
			loginNameButtonGO3.GetComponentInChildren<Text>().text = profileName3;
			addNewProfileButtonGO.SetActive(false);
		}
	}

	public void PressAddNewProfile()
	{
		SoundsManager.Instance.PlayButton();
		
		// Hides the name buttons so the name field can take their place.
		loginNameButtonGO1.SetActive(false);
		loginNameButtonGO2.SetActive(false);
		changeLoginInputFieldGO.GetComponent<InputField>().text = string.Empty;
		addNewProfileButtonGO.SetActive(false);
		changeLoginInputFieldGO.SetActive(true);

		backToMMButtonGO.SetActive(false);
		backToChangeProfileButtonGO.SetActive(true);
	}

	public void PressChangeOkButton()
	{
		SoundsManager.Instance.PlayButton();
		
		// A new name fills slot 2 first, then slot 3; slot 1 is filled by the first login. An empty
		// name fills no slot, so backing out keeps the current profile.
		bool named = changeLoginInputFieldGO.GetComponent<InputField>().text != string.Empty;
		if(named && profileName2 == string.Empty)
		{
			currProfileName = profileName2 = changeLoginInputFieldGO.GetComponent<InputField>().text;
			SaveProfile("profile2", profileName2);
		}
		else if(named && profileName2 != string.Empty && profileName3 == string.Empty)
		{
			currProfileName = profileName3 = changeLoginInputFieldGO.GetComponent<InputField>().text;
			SaveProfile("profile3", profileName3);
		}
		
		// The add button stays available until all three slots are used.
		if(profileName3 != string.Empty)
		{
			addNewProfileButtonGO.SetActive(false);
		}
		else
		{
			addNewProfileButtonGO.SetActive(true);
		}
		
		changeLoginInputFieldGO.SetActive(false);
		changeProfileOkGO.SetActive(false);
		ShowProfileNames();

		backToMMButtonGO.SetActive(true);
		backToChangeProfileButtonGO.SetActive(false);
		
		SaveData.instance.SetCurrProfile();
	}

	public void PressBackFromAddProfilesWindow()
	{
		SoundsManager.Instance.PlayButton();
		if(changeLoginInputFieldGO.GetComponent<InputField>().text != null)
		{
			PressChangeOkButton();
		}
		SaveData.instance.SetCurrProfile();
	}

	public void PressBackFromChangeProfileWindow()
	{
		SoundsManager.Instance.PlayButton();
		isChangeProfileOpen = false;
		LoginAlreadyCreatedMainMenu();
		SaveData.instance.SetCurrProfile();
	}

	public void PressProfile1()
	{
		SoundsManager.Instance.PlayButton();
		// Each profile button makes its slot's name current and saves it as currProfile.
		currProfileName = profileName1;
		LoginAlreadyCreatedMainMenu();
		SaveProfile("currProfile", profileName1);
	}

	public void PressProfile2()
	{
		SoundsManager.Instance.PlayButton();
		currProfileName = profileName2;
		LoginAlreadyCreatedMainMenu();
		SaveProfile("currProfile", profileName2);
	}

	public void PressProfile3()
	{
		SoundsManager.Instance.PlayButton();
		currProfileName = profileName3;
		LoginAlreadyCreatedMainMenu();
		SaveProfile("currProfile", profileName3);
	}

	void Update()
	{
		// Return does not submit; it only reveals the OK button of whichever window is open.
		if(Input.GetKeyDown(KeyCode.Return))
		{
			SoundsManager.Instance.PlayButton();
			if(isProfilesOpen)
			{
				okButtonGO.SetActive(true);
			}
			
			if(isChangeProfileOpen)
			{
				changeProfileOkGO.SetActive(true);
			}

			if(Input.GetKeyDown(KeyCode.Alpha0))
			{
				Nullify();
			}
		}
	}

	/// <summary>
	/// Every stored name change makes SaveData re-read the profile keys.
	/// </summary>
	void SaveProfile(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		SaveData.instance.SetCurrProfile();
	}
	
	public void Nullify()
	{
		// Clears the first-push flag and all four name keys, then zeroes the per-profile values in
		// SaveData.
		PlayerPrefs.SetInt("firstPush", 0);
		PlayerPrefs.SetString("currProfile", string.Empty);
		PlayerPrefs.SetString("profile1", string.Empty);
		PlayerPrefs.SetString("profile2", string.Empty);
		PlayerPrefs.SetString("profile3", string.Empty);
		SaveData.instance.Nullify();
	}
}
