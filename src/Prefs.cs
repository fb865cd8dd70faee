/*
 * Names the PlayerPrefs keys used for saved settings, level progress, money, upgrades, purchases
 * and the current weapon. The string values, not the field names, are what is stored, and their
 * casing differs, so "money" and "Money" would be different keys. Player reads Health, Armor,
 * WRate, WPower, Hero, Awesome and CurrentWeapon; SaveData seeds the level, purchase, WPower and
 * LastAreaPlayed keys.
 */
using UnityEngine;

public class Prefs 
{
	public static readonly string Sound = "Sound";

	public static readonly string DesertLevel = "DesertLevel";
	public static readonly string ForestLevel = "ForestLevel";
	public static readonly string IcelandLevel = "IcelandLevel";
	public static readonly string LastAreaPlayed = "LastAreaPlayed";

	public static readonly string Money= "money";

	public static readonly string Armor= "armor";
	public static readonly string Health= "health";
	public static readonly string WRate= "wrate";

	public static readonly string WPower= "wpower";

	public static readonly string Hero= "hero";
	public static readonly string Awesome= "awesome";

	public static readonly string WeaponType= "weapontype";

	public static readonly string ArmorItem= "armorItem";
	public static readonly string HealthItem= "healthItem";
	public static readonly string WRateItem= "wrateItem";
	public static readonly string WPowerItem= "wpowerItem";
	public static readonly string HeroItem= "heroItem";
	public static readonly string AwesomeItem= "awesomeItem";

	public static readonly string CurrentWeapon = "CurrentWeapon";

	public static readonly string WeaponPurchase = "WeaponPurchase";
	public static readonly string ForestPurchase = "ForestPurchase";
	public static readonly string IcelandPurchase = "IcelandPurchase";
}
