/*
 * Opens the skill store with a chosen coin balance, clicks items, and reads the name, description,
 * price and coin texts. The tests check coin prices and balances, the prefs each purchase writes,
 * the unlock order between tiers, the reset and zero-key wipes, and that bought upgrades reach the
 * player when a level starts.
 */
using UnityEngine;
using Xunit;

/// <summary>The skill store: coins, items, the rules of what may be bought, and what reaches the gunner.</summary>
public class StoreTests : GameTest
{
    /// <summary>
    /// Coins are written before the store opens, so the coin text starts at that value.
    /// </summary>
    void OpenStore(int coins)
    {
        PlayerPrefs.SetInt(Prefs.Money, coins);
        Login();
        Do("click SkillStore");
    }

    [Fact]
    public void StoreShowsItemsSellsForCoinsUsesAWeaponAddsCoinsResetsAndGoesBack()
    {
        OpenStore(70);
        Assert.Contains("text Coins: coins: 70", Screen);
        // Health1 costs 20: the balance goes from 70 to 50, its button shows the on state, and
        // health rises from 100 to 125.
        Do("click Health1");
        Assert.Contains("text ItemDescription: health +25", Screen);
        Assert.Contains("text ItemPrice: PRICE:  20", Screen);
        Do("click Buy");
        Assert.Contains("text Coins: coins: 50", Screen);
        Assert.Contains("button Health1 [Health1_on]", Screen);
        Assert.Equal(125, PlayerPrefs.GetInt(Prefs.Health));
        // Clicking a bought item again shows the owned message. Use then selects weapon 1 and sets
        // power to 18, up from the default 14.
        Do("click WPower1", "click Buy", "click WPower1");
        Assert.Contains("text ItemName: You have this skill already", Screen);
        Do("click Use");
        Assert.Equal(1, PlayerPrefs.GetInt(Prefs.CurrentWeapon));
        Assert.Equal(18, PlayerPrefs.GetInt(Prefs.WPower));
        // WPower3 is priced in money rather than coins, and its purchase fails, leaving the
        // purchase pref at 0.
        Do("click WPower3");
        Assert.Contains("text ItemPrice: PRICE:  0.99$", Screen);
        Assert.Contains("purchase Failed", Output("click Buy"));
        Assert.Equal(0, PlayerPrefs.GetInt(Prefs.WeaponPurchase));
        // AddMoney adds 50 here (50 to 100), and Reset zeroes the coins and restores health to
        // 100.
        Do("click AddMoney");
        Assert.Contains("text Coins: coins: 100", Screen);
        Do("click Reset");
        Assert.Contains("text Coins: coins: 0", Screen);
        Assert.Equal(100, PlayerPrefs.GetInt(Prefs.Health));
        Do("click Back");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void ATierNeedsThePreviousHeroNeedsHealthAndArmourAwesomeNeedsHeroAndRateAndCoinsMustSuffice()
    {
        OpenStore(1100);
        // Health2 cannot be bought before Health1.
        Do("click Health2");
        Assert.False(Shows("button Buy"));
        // Hero needs Health1-3 and Armor1-3, and its Buy button appears only after Armor3.
        foreach (string item in new[] { "Health1", "Health2", "Health3", "Armor1", "Armor2" }) Do("click " + item, "click Buy");
        Do("click Hero");
        Assert.False(Shows("button Buy"));
        Do("click Armor3", "click Buy", "click Hero");
        Assert.True(Shows("button Buy"));
        // Awesome also needs all four WRate tiers plus enough coins. After every purchase, 1100
        // has dropped to 200, which is too few until AddMoney adds more.
        Do("click Buy", "click Awesome");
        Assert.False(Shows("button Buy"));
        foreach (string item in new[] { "WRate1", "WRate2", "WRate3", "WRate4" }) Do("click " + item, "click Buy");
        Do("click Awesome");
        Assert.Contains("text Coins: coins: 200", Screen);
        Assert.False(Shows("button Buy"));
        Do("click AddMoney", "click Awesome");
        Assert.True(Shows("button Buy"));
    }

    [Fact]
    public void ZeroKeyResetsTheProgressOfEveryRegion()
    {
        PlayerPrefs.SetInt(Prefs.ForestLevel, 5);
        PlayerPrefs.SetInt(Prefs.IcelandLevel, 7);
        OpenStore(10);
        // Alpha0 resets forest and iceland progress to 1 and coins to 0.
        Do("key Alpha0");
        Assert.Equal(1, PlayerPrefs.GetInt(Prefs.ForestLevel));
        Assert.Equal(1, PlayerPrefs.GetInt(Prefs.IcelandLevel));
        Assert.Equal(0, PlayerPrefs.GetInt(Prefs.Money));
    }

    [Fact]
    public void UpgradesBoughtInTheStoreReachTheGunner()
    {
        OpenStore(200);
        // Each tier-1 upgrade is bought and WPower1 is selected with Use, so the level reads all
        // four.
        foreach (string item in new[] { "Health1", "Armor1", "WRate1", "WPower1" }) Do("click " + item, "click Buy");
        Do("click WPower1", "click Use", "click Back");
        StartLevel("Desert", 1);
        // Health and armour are 125, damage is 18, and the shot interval is 0.73, compared to four
        // decimals.
        Assert.Equal(125, Player.Instance.health);
        Assert.Equal(125, Player.Instance.armor);
        Assert.Equal(18, Player.Instance.playerDamage);
        Assert.Equal(0.73f, Player.Instance.timeBetweenShoots, 4);
        // After spawning starts and 3 s pass, a press at 568,600 fires exactly one bullet, whose
        // type matches the chosen weapon.
        Do("click StartSpawn", "wait 3", "mouse 568 600", "down");
        Assert.Equal(BulletType.Player1Bullet, Assert.Single(All<Bullet>()).type);
    }
}
