/*
 * Runs the skills store screen. Initialization loads stats and coins from SaveData, and
 * SetInitItemSprites marks items owned from the saved per-category counts. Pressing an item shows
 * its details and enables buy or use; buying adds the item's bonus, increments that category's
 * count, spends coins and reruns Initialization so the display follows the saved state. The two
 * paid weapon-power items go through PurchaseManager instead of coins and are unlocked by the
 * WeaponPurchase flag. Within a category items unlock in order, tracked only by how many have been
 * bought.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SkillsStoreManager : MonoBehaviour
{
    public static SkillsStoreManager instance;

    [Header("Test buttons")]
    public GameObject RestoreButton;
    public GameObject AddMoneyB;
    public GameObject ResetB;

    private int health;
    private int armor;
    private int wrate;
    private int wpower;
    /// <summary>
    /// Coins shown and spent here; Initialization replaces the 100 with the saved value.
    /// </summary>
    private float money = 100;
    private bool hero;
    private bool awesome;

    public Text itemNameText;
    public Text itemDescriptionText;
    public Text itemPriceText;
    public GameObject buyButton;
    public GameObject useButton;


    [Header("Not active sprites")]
    public Sprite[] armorUnactiveSprites;
    public Sprite[] healthUnactiveSprites;
    public Sprite[] weaponUnactiveSprites;
    public Sprite heroUnactiveSprite;
    public Sprite awesomeUnactiveSprite;

    [Header("Active sprites")]
    public Sprite[] armorActiveSprites;
    public Sprite[] healthActiveSprites;
    public Sprite[] weaponActiveSprites;
    public Sprite heroActiveSprite;
    public Sprite awesomeActiveSprite;

    [Header("ItemsImage")]
    public Image[] healthImage;
    public Image[] armorImage;
    public Image[] weaponImage;
    public Button[] weaponPowerImage;
    public Image heroImage;
    public Image awesomeImage;

    [Header("Skills")]
    public SkillStoreItem[] armorSkill;
    public SkillStoreItem[] healthSkill;
    public SkillStoreItem[] weaponSkill;
    public SkillStoreItem[] weaponpowerSkill;
    public SkillStoreItem heroSkill;
    public SkillStoreItem awesomeSkill;

    [Header("Buying")]
    public Text moneyText;
    public Text changeMoneyText;
    public GameObject changeMoneyGO;
    public GameObject congratilationsGO;
    
    private SkillStoreItem currItem;

    /// <summary>
    /// Per-category counts of bought items, read from SaveData; the first N items of a category
    /// count as owned when N is its saved count.
    /// </summary>
    private int healthItem=0;
    private int armorItem=0;
    private int weaponItem=0;
    private int weaponPowItem=0;
    private int heroItem=0;
    private int awesomeItem=0;

	void Awake()
	{
		instance = this;
	}

    void Start()
    {
        int vol = PlayerPrefs.GetInt(Prefs.Sound, 1);
        AudioListener.volume = vol;

        // Restores normal time in case a paused level left it at 0; ChangeMoneyText waits on
        // scaled time.
        Time.timeScale = 1;

        Initialization();
    }

    public void Initialization()
    {
        int h = SaveData.instance.GetSave(Prefs.Health);
        // A saved 0 means no value yet, so health and armor fall back to 100, while wrate keeps 0
        // as its base.
        if (h == 0) health = 100;
        else health = h;

        int a = SaveData.instance.GetSave(Prefs.Armor);
        if (a == 0) armor = 100;
        else armor = a;

        wrate = SaveData.instance.GetSave(Prefs.WRate);

        money = SaveData.instance.GetSave(Prefs.Money);
        moneyText.text = "coins: " + (int)money;

        SetInitItemSprites();
    }

    void SetInitItemSprites()
    {
        // Clears the detail panel first, so nothing stays selected after a refresh.
        buyButton.SetActive(false);
        useButton.SetActive(false);

        itemDescriptionText.text = string.Empty;
        itemPriceText.text = string.Empty;
        itemNameText.text = string.Empty;

        healthItem = SaveData.instance.GetSave(Prefs.HealthItem);
        armorItem = SaveData.instance.GetSave(Prefs.ArmorItem);
        weaponItem = SaveData.instance.GetSave(Prefs.WRateItem);
        heroItem = SaveData.instance.GetSave(Prefs.HeroItem);
        awesomeItem = SaveData.instance.GetSave(Prefs.AwesomeItem);
		weaponPowItem = SaveData.instance.GetSave(Prefs.WPowerItem);

        // i runs from 1 to the count, so indices 0 to count-1 are marked: with healthItem 2,
        // healthImage[0] and [1] turn active. The count must not exceed the array length, and
        // items are only ever marked owned here, never unmarked.
        for (int i = 1; i < healthItem + 1; i++)
        {
            healthImage[i-1].sprite = healthActiveSprites[i-1];
            healthSkill[i - 1].haveAlready = true;
        }
        for (int i = 1; i < armorItem + 1; i++)
        {
            armorImage[i - 1].sprite = armorActiveSprites[i - 1];
            armorSkill[i - 1].haveAlready = true;
        }
        for (int i = 1; i < weaponItem + 1; i++)
        {
            weaponImage[i - 1].sprite = weaponActiveSprites[i - 1];
            weaponSkill[i - 1].haveAlready = true;
        }
        // Hero and awesome are single items, so any count of 1 or more marks them owned.
        for (int i = 1; i < heroItem + 1; i++)
        {
            heroImage.sprite = heroActiveSprite;
            heroSkill.haveAlready = true;
        }
        for (int i = 1; i < awesomeItem + 1; i++)
        {
            awesomeImage.sprite = awesomeActiveSprite;
            awesomeSkill.haveAlready = true;
        }
        for (int i = 1; i < weaponPowItem + 1; i++)
        {
            // Weapon-power buttons show ownership through their colours rather than a sprite;
            // ColorBlock is a struct, so it is copied, edited and assigned back.
            ColorBlock old = weaponPowerImage[i-1].colors;
            old.normalColor = Color.white;
            old.pressedColor = Color.white;
            old.highlightedColor = new Color(1f,1f,1f,0.8f);
            weaponPowerImage[i - 1].colors = old;
            weaponpowerSkill[i - 1].haveAlready = true;
        }

        // Slots 2 and 3 are the paid weapons; they unlock when either the saved flag or the plugin
        // reports the purchase, and the flag is saved as 1 in both cases.
        if(SaveData.instance.GetSave(Prefs.WeaponPurchase)>0 ||PurchaseManager.CheckPurchase(PurchaseManager.twoweaponsID))
        {
            SaveData.instance.SetSave(Prefs.WeaponPurchase, 1);
            ColorBlock old = weaponPowerImage[2].colors;
            old.normalColor = Color.white;
            old.pressedColor = Color.white;
            old.highlightedColor = new Color(1f, 1f, 1f, 0.8f);
            weaponPowerImage[2].colors = old;
            weaponpowerSkill[2].haveAlready = true;
			weaponPowerImage[3].colors = old;
            weaponpowerSkill[3].haveAlready = true;
        }
        
    }

    public void PressItem(SkillStoreItem item)
    {
        bool canuse = false;

        currItem = item;
        SoundsManager.Instance.PlayButton();
        if (!item.haveAlready)
        {
            itemNameText.color = item.color;
            itemDescriptionText.color = item.color;
            itemPriceText.color = item.color;

            itemNameText.text = item.name;
            itemDescriptionText.text = item.description;
            itemPriceText.text = "PRICE:  " + item.price.ToString(); 

            // Buyable requires enough coins and, through CheckAvailability, the previous tier of
            // the same category.
            bool canBuy = money >= item.price;
            canBuy = canBuy && CheckAvailability();

			// The two paid weapons are always offered for purchase regardless of coins, with a
			// real-money price shown instead.
			if(currItem.skill==Skills.WPower3 || currItem.skill==Skills.WPower4)
			{
				canBuy = true;
				itemPriceText.text = "PRICE:  0.99$";
			}

            buyButton.SetActive(canBuy);
        }
        else
        {

            itemNameText.text = "You have this skill already";
            itemDescriptionText.color = item.color;
            itemDescriptionText.text = item.description;
            itemPriceText.text = string.Empty;

			// Only owned weapon-power items can be equipped, and only when they differ from the
			// saved CurrentWeapon.
			if(item.type==SkillType.WPower)
			{
			    if(SaveData.instance.GetSave(Prefs.CurrentWeapon)!=item.num)
			    {
				    canuse = true;
			    }
			}

            buyButton.SetActive(false);
        }
        useButton.SetActive(canuse);
    }
	
	public void PressUseItem()
	{
		// Saves the item's num as the current weapon and sets its damage: WPower1 18, WPower2 22,
		// WPower3 and WPower4 30. The use button is shown only for weapon-power items, so only
		// these cases are reached from PressItem.
		SaveData.instance.SetSave(Prefs.CurrentWeapon, currItem.num);
		switch(currItem.skill)
        {
            case Skills.WPower1:
                wpower = 18;
                break;
            case Skills.WPower2:
                wpower = 22;
                break;
            case Skills.WPower3:
                wpower = 30;
                break;
            case Skills.WPower4:
                wpower = 30;
                break;
        }
        SaveData.instance.SetSave(Prefs.WPower, wpower);
		useButton.SetActive(false);
	}

    public void PressBuyButton()
    {
        SoundsManager.Instance.PlayBuyButton();
		// Paid items skip the coin path and hand off to PurchaseManager; ownership comes later
		// through SuccesPurchase.
		if(currItem.skill == Skills.WPower3 || currItem.skill == Skills.WPower4)
		{
			if(PurchaseManager.instance!=null)
				PurchaseManager.instance.MakePurchase(PurchaseManager.twoweaponsID);
            return;
		}
		
        // Checked again, so a press on an owned item or with too few coins spends nothing.
        if (!currItem.haveAlready && money >= currItem.price)
        {
            switch (currItem.skill)
            {
                case Skills.Armor1:
                    // Bonuses add to the current total: from 100, Armor1 gives 125, then Armor2
                    // 175 and Armor3 275; health tiers step the same way.
                    armor += 25;
                    SetNewPlayerPrefsValue(Prefs.Armor, Prefs.ArmorItem, armor);
                    break;
                case Skills.Armor2:
                    armor += 50;
                    SetNewPlayerPrefsValue(Prefs.Armor, Prefs.ArmorItem, armor);
                    break;
                case Skills.Armor3:
                    armor += 100;
                    SetNewPlayerPrefsValue(Prefs.Armor, Prefs.ArmorItem, armor);
                    break;
                case Skills.Health1:
                    health += 25;
                    SetNewPlayerPrefsValue(Prefs.Health, Prefs.HealthItem, health);
                    break;
                case Skills.Health2:
                    health += 50;
                    SetNewPlayerPrefsValue(Prefs.Health, Prefs.HealthItem, health);
                    break;
                case Skills.Health3:
                    health += 100;
                    SetNewPlayerPrefsValue(Prefs.Health, Prefs.HealthItem, health);
                    break;
                case Skills.WRate1:
                    // Weapon rate starts at 0, so buying the four tiers in order gives 2, 5, 11
                    // and 19.
                    wrate += 2;
                    SetNewPlayerPrefsValue(Prefs.WRate, Prefs.WRateItem, wrate);
                    break;
                case Skills.WRate2:
                    wrate += 3;
                    SetNewPlayerPrefsValue(Prefs.WRate, Prefs.WRateItem, wrate);
                    break;
                case Skills.WRate3:
                    wrate += 6;
                    SetNewPlayerPrefsValue(Prefs.WRate, Prefs.WRateItem, wrate);
                    break;
                case Skills.WRate4:
                    wrate += 8;
                    SetNewPlayerPrefsValue(Prefs.WRate, Prefs.WRateItem, wrate);
                    break;
               case Skills.Hero:
                    hero = true;
                    SetNewPlayerPrefsValue(Prefs.Hero, Prefs.HeroItem, 1);
                    break;
               case Skills.Awesome:
                    awesome = true;
                    SetNewPlayerPrefsValue(Prefs.Awesome, Prefs.AwesomeItem, 1);
                    break;
                case Skills.WPower1:
                    // Weapon power is replaced, not added: WPower becomes the tier's fixed value
                    // and WeaponType records which tier it was.
                    wpower = 18;
                    SetNewPlayerPrefsValue(Prefs.WPower, Prefs.WPowerItem, wpower);
                    SaveData.instance.SetSave(Prefs.WeaponType, 1);
                    break;
                case Skills.WPower2:
                    wpower = 22;
                    SetNewPlayerPrefsValue(Prefs.WPower, Prefs.WPowerItem, wpower);
                    SaveData.instance.SetSave(Prefs.WeaponType, 2);
                    break;
                case Skills.WPower3:
                    wpower = 30;
                    SetNewPlayerPrefsValue(Prefs.WPower, Prefs.WPowerItem, wpower);
                    SaveData.instance.SetSave(Prefs.WeaponType, 3);
                    break;
                case Skills.WPower4:
                    wpower = 30;
                    SetNewPlayerPrefsValue(Prefs.WPower, Prefs.WPowerItem, wpower);
                    SaveData.instance.SetSave(Prefs.WeaponType, 4);
                    break;
            }

            // Coins are deducted, the item is marked owned, and Initialization reloads the totals
            // so the next purchase builds on the saved values.
            MinusMoney(currItem.price);
            currItem.haveAlready = true;
            buyButton.SetActive(false);
            Initialization();
        }
    }

    public void SuccesPurchase()
    {
        // Called by PurchaseManager after the two-weapons purchase; Initialization then unlocks
        // slots 2 and 3 from this flag.
        SaveData.instance.SetSave(Prefs.WeaponPurchase, 1);
        Initialization();
    }

    public void RestorePurchaces()
    {
        if(PurchaseManager.instance!=null)
            PurchaseManager.instance.RestorePurchaces();
    }

    void MinusMoney(int value)
    {
        // Saves the new balance as an int and shows the amount spent: with 300 coins and price
        // 120, the texts read "coins: 180" and "- 120".
        money -= value;
        moneyText.text = "coins: " + (int)money;
        changeMoneyText.text = "- " + value;
        SaveData.instance.SetSave(Prefs.Money, (int)money);
        StartCoroutine(ChangeMoneyText());
    }

    /// <summary>
    /// Writes the new stat total and increments the category count, which drives both the ownership
    /// display and the tier order.
    /// </summary>
    void SetNewPlayerPrefsValue(string valueKey, string itemKey, int value)
    {
        SaveData.instance.SetSave(valueKey, value);
        int num = SaveData.instance.GetSave(itemKey);
        SaveData.instance.SetSave(itemKey, num + 1);
    }

    IEnumerator ChangeMoneyText()
    {
        changeMoneyGO.SetActive(true);
        congratilationsGO.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        changeMoneyGO.SetActive(false);
        congratilationsGO.SetActive(false);
    }

    void Update()
    {
        // Pressing the 0 key wipes progress through Reset.
        if (Input.GetKeyDown(KeyCode.Alpha0))
            Reset();
    }

    /// <summary>
    /// Writes default progress: zero coins and upgrades, 100 health and armor, and every area level
    /// back to 1. Purchase flags and CurrentWeapon are not touched.
    /// </summary>
    void Nullify()
    {
        SaveData.instance.SetSave(Prefs.Money, 0);

        SaveData.instance.SetSave(Prefs.Health, 100);
        SaveData.instance.SetSave(Prefs.Armor, 100);
        SaveData.instance.SetSave(Prefs.WRate, 0);
        SaveData.instance.SetSave(Prefs.WPower, 0);

        SaveData.instance.SetSave(Prefs.HealthItem, 0);
        SaveData.instance.SetSave(Prefs.ArmorItem, 0);
        SaveData.instance.SetSave(Prefs.WRateItem, 0);
        SaveData.instance.SetSave(Prefs.HeroItem, 0);
        SaveData.instance.SetSave(Prefs.AwesomeItem, 0);
        SaveData.instance.SetSave(Prefs.WPowerItem, 0);
        SaveData.instance.SetSave(Prefs.WeaponType, 0);

        SaveData.instance.SetSave(Prefs.DesertLevel, 1);
        SaveData.instance.SetSave(Prefs.ForestLevel, 1);
        SaveData.instance.SetSave(Prefs.IcelandLevel, 1);
    }

    public void NextStage()
    {
        SoundsManager.Instance.PlayButton();
        Application.LoadLevel(0);
    }

    public void AddMoney()
    {
        money = money+100;
        SaveData.instance.SetSave(Prefs.Money, (int)money);
        // Initialization rereads the saved balance, so the coin text updates.
        Initialization();
    }

    public void Reset()
    {
        Nullify();
        // Initialization marks only owned items, so every item is first made buyable again.
        foreach (SkillStoreItem item in FindObjectsOfType<SkillStoreItem>())
            item.haveAlready = false;
        Initialization();
    }

    /// <summary>
    /// An item is open when its num is at most one past the owned count: with healthItem 1, an item
    /// with num 2 can be bought but one with num 3 cannot. Hero needs three health and three armor
    /// items, Awesome needs the hero and four weapon-rate items, and any other type returns false.
    /// </summary>
    bool CheckAvailability()
    {
        bool can = false;
        switch (currItem.type)
        {
            case SkillType.WRate:
                can = currItem.num <= weaponItem+1;
                break;
            case SkillType.Health:
                can = currItem.num <= healthItem+1;
                break;
            case SkillType.Armor:
                can = currItem.num <= armorItem+1;
                break;
            case SkillType.Hero:
                can = healthItem >= 3 && armorItem >= 3;
                break;
            case SkillType.Awesome:
                can = heroItem >= 1 && weaponItem >= 4;
                break;
			case SkillType.WPower:
                can = currItem.num <= weaponPowItem+1;
                break;
		}
        return can;
    }
}
