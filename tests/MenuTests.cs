/*
 * Drives the main menu with scripted clicks, keys and waits, then checks the rendered screen text,
 * captured output, loaded scene and saved prefs. The tests cover several things: the sound toggle
 * carried into the picker and a level, menu navigation and quitting, the three profile slots, menu
 * music, the ad banner, and the save-data defaults and wipe. Most tests log in first, and some log
 * in again after coming back from another scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Main menu, profiles, sound, music, banner and the saved data behind them.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void SoundOffInTheMenuStaysOffInThePickerAndTheLevel()
    {
        Login();
        // The sound setting is checked on three screens: the menu button state, then the picker's
        // volume, then the level's volume.
        Do("click Sound");
        Assert.Contains("button Sound [sound_off]", Screen);
        Do("click Play");
        Assert.Contains("volume 0", Screen);
        Do("click Desert/1");
        Assert.Contains("volume 0", Screen);
        Assert.Contains("button Sound [sound_off]", Screen);
        // Toggling inside the level must also persist, so both the volume and the pref go back to
        // 1.
        Do("click Sound");
        Assert.Contains("volume 1", Screen);
        Assert.Equal(1, PlayerPrefs.GetInt(Prefs.Sound));
    }

    [Fact]
    public void MenuButtonsOpenTheirScenesRateUsOpensTheStoreAndEscapeQuits()
    {
        Login();
        // RateUs loads no scene, so only its output is checked for the store URL scheme.
        Assert.Contains("market://details", Output("click RateUs"));
        Do("click SkillStore");
        Assert.Equal(Scenes.SkillsStore, Application.loadedLevelName);
        Do("click Back");
        // Coming back from the store shows the profile screen rather than Play, as the
        // returning-player test checks, so Login runs again.
        Login();
        Do("click Play");
        Assert.Equal(Scenes.SelectLevel, Application.loadedLevelName);
        // Back leaves the picker for the menu, and Escape there asks the host to quit instead of
        // loading a scene.
        Do("click Back", "key Escape");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void FirstLoginGreetsThenProfilesFillSlotsTwoAndThreeArePickedAndWiped()
    {
        // With no saved profile, backing out of profile creation still leaves the menu without a
        // Play button.
        Do("click CreateProfile", "click ProfileBack");
        Assert.False(Shows("button Play"));
        Login("bob");
        // Opening the add-profile form and backing out must not create a slot, so the greeting
        // still names bob.
        Do("click ChangeProfile", "click AddProfile", "click BackToProfiles", "click BackToMenu");
        Assert.Contains("text Welcome: welcome, bob", Screen);
        // Return confirms the typed name and ChangeOk saves it. Slot 1 already holds bob, so ann
        // lands in profile2 and cid in profile3.
        Do("click ChangeProfile", "click AddProfile", "type NewProfileInput ann", "key Return", "click ChangeOk");
        Assert.Equal("ann", PlayerPrefs.GetString("profile2"));
        Do("click AddProfile", "type NewProfileInput cid", "key Return", "click ChangeOk");
        Assert.Equal("cid", PlayerPrefs.GetString("profile3"));
        Assert.Contains("button Profile1 \"bob\"", Screen);
        // With all three slots filled, the add button is hidden.
        Assert.False(Shows("button AddProfile"));
        Do("click Profile2");
        Assert.Contains("text Welcome: welcome, ann", Screen);
        Assert.Equal("ann", PlayerPrefs.GetString("currProfile"));
        // Return plus Alpha0 wipes the saved names; slot 1, slot 3 and the current profile are
        // checked empty together through one concatenation.
        Do("key Return Alpha0");
        Assert.Equal("", PlayerPrefs.GetString("profile1") + PlayerPrefs.GetString("profile3") + PlayerPrefs.GetString("currProfile"));
    }

    [Fact]
    public void ReturningPlayersOkOrBackKeepsSlotOne()
    {
        Login("bob");
        Do("click SkillStore", "click Back");
        Assert.False(Shows("button Play"));
        // Confirming with nothing typed and pressing Ok keeps bob in slot 1.
        Do("click CreateProfile", "key Return", "click Ok");
        Assert.Contains("text Welcome: welcome, bob", Screen);
        Assert.Equal("bob", PlayerPrefs.GetString("profile1"));
        // ProfileBack is the second way out of profile creation and must also keep bob.
        Do("click SkillStore", "click Back", "click CreateProfile", "click ProfileBack");
        Assert.Contains("text Welcome: welcome, bob", Screen);
    }

    [Fact]
    public void MenuMusicPlaysInMenusOnlyAndButtonsClick()
    {
        // Menu music is already playing before any login.
        Assert.Contains("sound MenuMusic", Screen);
        Login();
        Do("click Play");
        Assert.Contains("sound ButtonSound", Screen);
        Assert.Contains("sound MenuMusic", Screen);
        Do("click Desert/1");
        // Entering a level stops the menu music, and Finish followed by Home brings it back.
        Assert.DoesNotContain("sound MenuMusic", Screen);
        Do("click Finish");
        Do("click Home");
        Assert.Contains("sound MenuMusic", Screen);
    }

    [Fact]
    public void BannerShowsInMenusAndHidesInLevels()
    {
        // The banner appears after a short wait at startup, before any login.
        Assert.Contains("ad: banner shown", Output("wait 0.02"));
        Login();
        Assert.Contains("ad: banner shown", Output("click SkillStore"));
        Do("click Back");
        Login();
        Do("click Play");
        // Only a level hides the banner, and Home from the finish screen shows it again.
        Assert.Contains("ad: banner hidden", Output("click Desert/1"));
        Do("click Finish");
        Assert.Contains("ad: banner shown", Output("click Home"));
    }

    [Fact]
    public void SaveDataSetsDefaultsOnceChangesProfilesAndNullifiesSlots()
    {
        // A value saved before startup survives the defaults, so desert stays 5, while unset keys
        // get their defaults: iceland level 1 and weapon power 14.
        PlayerPrefs.SetInt(Prefs.DesertLevel, 5);
        Do("wait 0.02");
        Assert.Equal(5, SaveData.instance.GetSave(Prefs.DesertLevel));
        Assert.Equal(1, SaveData.instance.GetSave(Prefs.IcelandLevel));
        Assert.Equal(14, SaveData.instance.GetSave(Prefs.WPower));
        // ChangeProfile writes the name under the numbered slot key.
        SaveData.instance.ChangeProfile(3, "zed");
        Assert.Equal("zed", PlayerPrefs.GetString("profile3"));
        // Slot keys carry the slot number and "p" as a prefix. The -1 fallback shows that Nullify
        // writes 0 even to 3p_levelCounter, which was never set, instead of deleting the key.
        PlayerPrefs.SetInt("2p_money", 50);
        SaveData.instance.Nullify();
        Assert.Equal(0, PlayerPrefs.GetInt("2p_money", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("3p_levelCounter", -1));
    }
}
