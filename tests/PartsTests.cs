/*
 * Builds game objects by hand, sets their fields as a caller would, and lets the host advance time
 * so each script runs as in play. The cases cover level wave data compared with the region files,
 * the score text, a sniper pedestal's countdown and spawn, a singleton base type, a table tester's
 * buttons, a back button created outside its scene, and a bullet trigger.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Probe adds nothing to its base, so the singleton test sees only inherited behaviour.
/// </summary>
public class Probe : WPN_Singletone<Probe> { }

/// <summary>Scripts the host's scenes do not hold, called as their callers would.</summary>
public class PartsTests : GameTest
{
    [Fact]
    public void GetLevelReadsTheSameWavesAsTheRegionFileForEveryLevel()
    {
        foreach (LevelType type in new[] { LevelType.desert, LevelType.forest, LevelType.iceland })
        {
            // Each region file holds one line per level, with waves separated by '|'. Level n is
            // line n-1, so level 1 reads lines[0].
            string[] lines = File.ReadAllLines(Path.Combine("Resources", "xmls2", ChooseLevel.scenes[type] + ".txt"));
            for (int n = 1; n <= 12; n++) Assert.Equal(lines[n - 1].Split('|'), LoadXmlData.GetLevel(type, n));
        }
        // Level 13 lies past the 12 checked lines and yields an empty result instead of throwing.
        Assert.Empty(LoadXmlData.GetLevel(LevelType.desert, 13));
    }

    [Fact]
    public void ScoreManagerShowsZeroThenAddsUp()
    {
        Text text = new GameObject("Score") { tag = "scoreText" }.AddComponent<Text>();
        ScoreManager score = new GameObject("ScoreManager").AddComponent<ScoreManager>();
        // The text is never handed to the manager; its scoreText tag is the only link between
        // them.
        Assert.Equal("score: 0", text.text);
        // Adding 15 and then 5 gives the expected 20.
        score.AddScore(15);
        score.AddScore(5);
        Assert.Equal("score: 20", text.text);
    }

    [Fact]
    public void SniperPostamentCountsDownThenPutsASniperOnItself()
    {
        StartLevel("Desert", 1);
        GameObject go = new GameObject("Postament");
        SniperPostament postament = go.AddComponent<SniperPostament>();
        // The fields are set before the first wait, so they are in place when the component starts
        // running.
        postament.timeBetweenGeneration = 2;
        postament.sniperPrefab = (GameObject)Resources.Load("Enemies/sniper");
        postament.timerText = new GameObject("PostamentTimer").AddComponent<Text>();
        Do("wait 0.02");
        // While the timer is inactive, the text holds the full 2 seconds. Once it is active, 1.1 s
        // brings it to 0, and another second spawns the sniper as a child, clears the text and
        // switches the timer off.
        Assert.Equal("2", postament.timerText.text);
        postament.isTimerActive = true;
        Do("wait 1.1");
        Assert.Equal("0", postament.timerText.text);
        Do("wait 1");
        Assert.NotNull(go.GetComponentInChildren<RobotSniper>());
        Assert.Equal("", postament.timerText.text);
        Assert.False(postament.isTimerActive);
    }

    [Fact]
    public void SingletoneReusesTheOneInTheSceneElseMakesOne()
    {
        // No instance exists until one is placed, and adding the component makes it the instance.
        Assert.False(Probe.HasInstance);
        Probe placed = new GameObject("Placed").AddComponent<Probe>();
        Assert.Same(placed, Probe.instance);
        Assert.True(Probe.HasInstance);
        Object.Destroy(placed.gameObject);
        Do("wait 0.02");
        // Once the placed one is destroyed, reading instance makes a new object named after the
        // type, and later reads return that same object.
        Assert.Equal("Probe", Probe.instance.name);
        Assert.Same(Probe.instance, Probe.instance);
    }

    [Fact]
    public void AddAndClearButtonsFillAndEmptyTheTable()
    {
        Vector3TableTester script = new GameObject("Table").AddComponent<Vector3TableTester>();
        // The wait lets the tester build its buttons before they are clicked, and two Adds give
        // two entries.
        Do("wait 0.02", "click Add", "click Add");
        Assert.Equal(2, script.table.Dic.Count);
        Do("click Clear");
        Assert.Empty(script.table.Dic);
    }

    [Fact]
    public void PreviewBackButtonShowsOutsideItsSceneAndReturnsThere()
    {
        // Created while the menu is loaded, the button stays hidden there, appears once a level
        // starts, and leads back to the menu.
        WP8NativePreviewBackButton.Create();
        Do("wait 0.02");
        Assert.DoesNotContain("gui button Back", Screen);
        StartLevel("Desert", 1);
        Assert.Contains("gui button Back", Screen);
        Do("click Back");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void BulletTriggerDestroysWhatIsTaggedBulletOnly()
    {
        GameObject trigger = new GameObject("Trigger");
        trigger.AddComponent<BulletTrigger>();
        trigger.AddComponent<CircleCollider2D>().isTrigger = true;
        // Both objects carry colliders, but only the one tagged with the literal "Bullet" is
        // expected to go, so the test expects Tags.Bullet to differ from that literal.
        GameObject tagged = new GameObject("Tagged") { tag = "Bullet" };
        tagged.AddComponent<CircleCollider2D>();
        GameObject gunnerShot = new GameObject("GunnerShot") { tag = Tags.Bullet };
        gunnerShot.AddComponent<CircleCollider2D>();
        Do("wait 0.04");
        // Unity's overloaded == reports a destroyed object as null, so this checks destruction
        // rather than the reference.
        Assert.True(tagged == null);
        Assert.False(gunnerShot == null);
    }
}
