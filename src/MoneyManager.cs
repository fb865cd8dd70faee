/*
 * Keeps the coin count, loaded from SaveData in Start, and updates the UI text and the save on
 * each change.
 */
using UnityEngine;

public class MoneyManager : MonoBehaviour 
{
	public static MoneyManager Instance;

	private int money;

	void Awake ()
	{
		Instance = this;
	}

	void Start () 
	{
		money = SaveData.instance.GetSave (Prefs.Money);

		// Adding zero pushes the loaded count into the UI text.
		AddMoney (0);
	}
	
	public void AddMoney (int value)
	{
		money += value;
		GameUI.instance.moneyText.text = "coins: " + money;
		
		if (SaveData.instance != null)
		{
			SaveData.instance.SetSave (Prefs.Money, money);
		} 

	}
}
