/*
 * Keeps one persistent SaveData that wraps PlayerPrefs for integer save values and tracks which of
 * three profile slots is active. Start writes defaults only for keys not yet stored, so existing
 * progress is kept. SetCurrProfile turns the saved current name into a slot number by comparing it
 * with the three slot names, and Nullify zeroes the per-profile values.
 */
using System.Xml.Serialization;
using UnityEngine;

public class SaveData: MonoBehaviour 
{
	private static SaveData _instance;

	public static SaveData instance
	{
		get
		{
			// Falls back to a scene search and keeps the found object across loads; if none
			// exists, it returns null.
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<SaveData>();
				if(_instance != null)
				{
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	private int currIntProfile;

	private string currProfile = string.Empty;
	private string profile1;
	private string profile2;
	private string profile3;

	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else if(this != _instance)
		{
			Destroy(this.gameObject);
		}
	}

	void Start () 
	{
		// Each level key starts at 1, purchases at 0 and weapon power at 14.
		CheckAndSet(Prefs.DesertLevel, 1);
		CheckAndSet(Prefs.ForestLevel, 1);
		CheckAndSet(Prefs.IcelandLevel, 1);

		CheckAndSet(Prefs.ForestPurchase, 0);
		CheckAndSet(Prefs.IcelandPurchase, 0);
		CheckAndSet(Prefs.WeaponPurchase, 0);

		CheckAndSet(Prefs.WPower, 14);

		CheckAndSet(Prefs.LastAreaPlayed, 0);

		SetCurrProfile();
	}

	void CheckAndSet(string key, int value)
	{
		if(!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key, value);
		}
	}

	public void SetCurrProfile()
	{
		Debug.Log("set curr profile");
		currProfile = PlayerPrefs.GetString ("currProfile");
		profile1 = PlayerPrefs.GetString ("profile1");
		profile2 = PlayerPrefs.GetString ("profile2");
		profile3 = PlayerPrefs.GetString ("profile3");

		// The slots are checked in order, so a name shared by several slots maps to the lowest
		// one. A name matching no slot leaves the previous number in place.
		if(currProfile == profile1)
		{
			currIntProfile = 1;
		}
		else if(currProfile == profile2)
		{
			currIntProfile = 2;
		}
		else if(currProfile == profile3)
		{
			currIntProfile = 3;
		}
	}

	/// <summary>
	/// Only 1, 2 and 3 write a slot; any other count just refreshes the current profile.
	/// </summary>
	public void ChangeProfile(int cnt, string value)
	{
		if(cnt == 1)
		{
			PlayerPrefs.SetString("profile1", value);
		}
		else if (cnt == 2)
		{
			PlayerPrefs.SetString("profile2", value);
		}
		else if (cnt == 3)
		{
			PlayerPrefs.SetString("profile3", value);
		}
		SetCurrProfile();
	}

	public int GetSave(string key)
	{
		// A missing key reads as 0, which Player treats as not set.
		return PlayerPrefs.GetInt (key, 0);
	}

	public void SetSave(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public void Nullify()
	{
		// Zeroes ten keys for each slot prefix 1 to 3, such as "2p_armor".
		for(int i = 1; i < 4; i++)
		{
			string key = i.ToString() + "p_money";
			PlayerPrefs.SetInt(key, 0);
			key = i.ToString() + "p_health";
			PlayerPrefs.SetInt(key, 0);
			key = i.ToString() + "p_armor";
			PlayerPrefs.SetInt(key, 0);
			key = i.ToString() + "p_weapon";
			PlayerPrefs.SetInt(key, 0);
			key = i.ToString() + "p_healthItem";
			PlayerPrefs.SetInt(key, 0);
			key = i.ToString() + "p_armorItem";
			PlayerPrefs.SetInt(key, 0);
			key = i.ToString() + "p_weaponItem";
			PlayerPrefs.SetInt(key, 0);
			key = i.ToString() + "p_heroItem";
			PlayerPrefs.SetInt(key, 0);
			key = i.ToString() + "p_awesomeItem";
			PlayerPrefs.SetInt(key, 0);
			key = i.ToString() + "p_levelCounter";
			PlayerPrefs.SetInt(key, 0);
		}
	}
}
