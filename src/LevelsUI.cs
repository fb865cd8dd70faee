/*
 * Drives the level select screen: a scrollbar with three stops at 0, 0.5 and 1 picks the area,
 * starting on the last area played. Swipes step the scrollbar one stop at a time. Purchases found
 * by PurchaseManager.CheckPurchase or reported to SuccesPurchase are written as SaveData flags,
 * and a buy button is hidden once its flag is set. The static instance is assigned in Start, so it
 * stays null before then.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsUI : MonoBehaviour
{
	public static LevelsUI instance;
	public GameObject RestoreButton;
	public Text statustext;
	public Scrollbar levelSliderl;
	public GameObject buyForest, buyIcelnad;
	
	private LevelType currentType;
	public void Start()
	{
		instance = this;
		// The saved int is cast straight to LevelType; a value matching none of the three cases
		// leaves the scrollbar where it was.
		currentType = (LevelType)SaveData.instance.GetSave (Prefs.LastAreaPlayed);
		switch (currentType)
		{
		case LevelType.desert:
			levelSliderl.value = 0;
			break;
		case LevelType.forest:
			levelSliderl.value = 0.5f;
			break;
		case LevelType.iceland:
			levelSliderl.value = 1.0f;
			break;
		}
		// The sound pref is stored as 1 or 0 (default 1) and used directly as the listener volume.
		int sound = PlayerPrefs.GetInt (Prefs.Sound, 1);
		AudioListener.volume = sound;
		
		CheckItemsForPurchase ();
	}
	public void Back()
	{
		SoundsManager.Instance.PlayButton ();
		Application.LoadLevel(0);
	}
	public void SwipeLeft()
	{
		SoundsManager.Instance.PlayButton ();
		float value = levelSliderl.value;
		
		// One stop left: 1.0 goes to 0.5, and 0.5 or anything below goes to 0.
		if (value > 0.5f)
			levelSliderl.value = 0.5f;
		else 
			levelSliderl.value = 0.0f;
		
	}
	public void SwipeRight()
	{
		SoundsManager.Instance.PlayButton ();
		float value = levelSliderl.value;
		// One stop right: 0 goes to 0.5, and 0.5 or anything above goes to 1.
		if (value < 0.5f)
			levelSliderl.value = 0.5f;
		else 
			levelSliderl.value = 1.0f;
	}
	public void UserUseTouch(Vector2 v2)
	{
	}
	public void BuyForest()
	{
		if(Debug.isDebugBuild)
		Debug.Log("BuyForest");
		if (PurchaseManager.instance != null)
			PurchaseManager.instance.MakePurchase (PurchaseManager.forestID);
	}
	public void BuyIceland()
	{
		if(Debug.isDebugBuild)
		Debug.Log("BuyIceland");
		if (PurchaseManager.instance != null)
			PurchaseManager.instance.MakePurchase (PurchaseManager.icelandID);
	}
	public void SuccesPurchase(string product)
	{
		if(string.Compare(product, PurchaseManager.forestID)==0)
		{
			SaveData.instance.SetSave(Prefs.ForestPurchase, 1);
		}
		if(string.Compare(product, PurchaseManager.icelandID)==0)
		{
			SaveData.instance.SetSave(Prefs.IcelandPurchase, 1);
		}
		
		CheckItemsForPurchase ();
	}
	
	/// <summary>
	/// Flags are only ever set, never cleared, so a button hidden once stays hidden.
	/// </summary>
	public void CheckItemsForPurchase()
	{
		if(PurchaseManager.CheckPurchase(PurchaseManager.forestID))
		{
			SaveData.instance.SetSave(Prefs.ForestPurchase, 1);
		}
		if(PurchaseManager.CheckPurchase(PurchaseManager.icelandID))
		{
			SaveData.instance.SetSave(Prefs.IcelandPurchase, 1);
		}
		
		if (SaveData.instance.GetSave (Prefs.ForestPurchase) > 0)
		{
			buyForest.SetActive(false);
		}
		if (SaveData.instance.GetSave (Prefs.IcelandPurchase) > 0)
		{
			buyIcelnad.SetActive(false);
		}
}
	public void RestorePurchaces()
{
		if (PurchaseManager.instance != null)
			PurchaseManager.instance.RestorePurchaces ();
}

}
