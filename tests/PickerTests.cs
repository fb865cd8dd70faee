/*
 * Checks the level picker reached through Play: the area scrollbar position, level locks driven by
 * saved progress, the scene and level type set when a level starts, and region purchases that fail
 * unless a product is marked paid.
 */
using UnityEngine;
using Xunit;

/// <summary>The level picker: areas, locks by progress, and the region purchases.</summary>
public class PickerTests : GameTest
{
    [Fact]
    public void AreaSliderStartsAtTheLastAreaAndStepsLeftAndRight()
    {
        // Iceland is the last area, so the bar starts at 1. Each Left step moves 0.5 across three
        // areas (0, 0.5, 1), and extra Lefts stop at 0.
        PlayerPrefs.SetInt(Prefs.LastAreaPlayed, (int)LevelType.iceland);
        Login();
        Do("click Play");
        Assert.Contains("scrollbar Area 1", Screen);
        Do("click Left");
        Assert.Contains("scrollbar Area 0.5", Screen);
        Do("click Left", "click Left");
        Assert.Contains("scrollbar Area 0", Screen);
        Do("click Right");
        Assert.Contains("scrollbar Area 0.5", Screen);
        Do("click Back");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void PickerUnlocksLevelsUpToSavedProgressAndStartsTheRegionScene()
    {
        // Progress 3 unlocks Desert levels 1 to 3, while Desert 4 and Forest 2 stay locked.
        PlayerPrefs.SetInt(Prefs.DesertLevel, 3);
        Login();
        Do("click Play");
        Assert.Contains("button Desert/3 \"3\"", Screen);
        Assert.Contains("button Desert/4 \"locked\" (not interactable)", Screen);
        Assert.Contains("button Forest/2 \"locked\" (not interactable)", Screen);
        // Execute is called directly so the refusal message can be read, and the scene stays on
        // the picker.
        Assert.Equal("Desert/4 is not interactable", GameHost.Execute("click Desert/4"));
        Assert.Equal(Scenes.SelectLevel, Application.loadedLevelName);
        Do("click Forest/1");
        Assert.Equal(Scenes.ForestScene, Application.loadedLevelName);
        // Starting a level also records its region in the static level type.
        Assert.Equal(LevelType.forest, StaticVariables.CurrentLevelType);
    }

    [Fact]
    public void BuyingOrRestoringARegionComesBackUnpaid()
    {
        Login();
        Do("click Play");
        // With nothing marked paid, both buys fail and restore finds nothing, so both buttons stay
        // and both purchase prefs remain 0.
        Assert.Contains("purchase Failed", Output("click BuyForest"));
        Assert.Contains("purchase Failed", Output("click BuyIceland"));
        Assert.Contains("store: restore, 0 owned", Output("click Restore"));
        Assert.True(Shows("button BuyForest") && Shows("button BuyIceland"));
        Assert.Equal(0, PlayerPrefs.GetInt(Prefs.ForestPurchase) + PlayerPrefs.GetInt(Prefs.IcelandPurchase));
    }

    [Fact]
    public void OnlyAProductMarkedPaidIsOwnedAndHidesItsBuyButton()
    {
        Login();
        Do("click Play");
        // Marking only forest as paid makes that buy succeed, hides its button and sets its pref
        // to 1, while iceland stays unowned.
        UM_InAppPurchaseManager.MarkPaidForTest(PurchaseManager.forestID);
        Assert.Contains("purchase Success", Output("click BuyForest"));
        Assert.False(Shows("button BuyForest"));
        Assert.True(Shows("button BuyIceland"));
        Assert.Equal(1, PlayerPrefs.GetInt(Prefs.ForestPurchase));
        Assert.False(PurchaseManager.CheckPurchase(PurchaseManager.icelandID));
    }
}
