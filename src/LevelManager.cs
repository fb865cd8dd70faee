/*
 * Runs one battle level. Start copies the chosen world and level from StaticVariables, tunes the
 * player's reload time and alien damage per world, reads the level's wave line, then instantiates
 * the level prefab and places the player. StartSpawn then launches the Waves coroutine and the
 * SniperManager. Each enemy death calls DiedEnemiesCounter, which wins the game once the dead
 * count reaches enemiesCount and no snipers are alive. Pause flags hold the spawn timers without
 * stopping the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    public LevelType levelName;

    public int levelNumber;
    public bool useStatic;
    /// <summary>
    /// Total enemies expected for the win check; LoadWaveData adds every listed code and SpawnEnemy
    /// subtracts codes that have no prefab.
    /// </summary>
    private int enemiesCount;
    public float timeBetweenSpawn = 0.3f;
    public float timeBetweenWavesForOne = 0.5f;
    [HideInInspector]
    public LevelInfo levelInfo;

    public GameObject enemyPrefab;
    private int curDeadCounter;
    private Coroutine wave;
    /// <summary>
    /// One inner list per wave, each holding the enemy codes in spawn order.
    /// </summary>
    private List<List<string>> waves = new List<List<string>>();

    /// <summary>
    /// Enemy codes from the wave file mapped to Resources paths; any other code spawns nothing.
    /// </summary>
    private Dictionary<string, string> enemiesRes = new Dictionary<string, string>
    {
        {"fs","Enemies/robotF"},
        {"ss","Enemies/robotS"},
        {"fb","Enemies/robot_miniBossF"},
        {"sb","Enemies/robot_miniBossS"}
    };

    // Use this for initialization

    void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Start runs as a coroutine so the level prefab can be created after short waits. The defaults
    /// are reload 1.5 and alien damage 6; forest uses reload 1.8 with damage 8 above level 7, and
    /// iceland uses reload 2 with damage 10, or 12 above level 7.
    /// </summary>
    IEnumerator Start()
    {
        levelName = StaticVariables.CurrentLevelType;
        levelNumber = StaticVariables.CurrentLevel;
        if (Player.Instance != null)

        {
            Player.Instance.aliensDamage = 6;
            Player.Instance.reloadTime = 1.5f;
        }
        string lvlstr = "desertlvl";
        if(levelName == LevelType.forest)
        {
            if (Player.Instance != null){
                Player.Instance.reloadTime = 1.8f;
                Player.Instance.aliensDamage = 6;
                if(levelNumber > 7){
                    Player.Instance.aliensDamage = 8;
                }
            }
            lvlstr = "forestlvl";
        }
        if(levelName == LevelType.iceland)
        {
            if (Player.Instance != null){
                Player.Instance.reloadTime = 2f;
                Player.Instance.aliensDamage = 10;
                if(levelNumber > 7){
                    Player.Instance.aliensDamage = 12;
                }
            }
            lvlstr = "icelandlvl";
        }
        LoadWaveData();

        GameUI.instance.levelText.text = "level: " + levelNumber;
        // Builds a path such as "Levels/forestlvl3"; if no such prefab exists, levelInfo stays
        // unset and the player is not moved.
        UnityEngine.Object prefab = Resources.Load("Levels/" + lvlstr + levelNumber, typeof(GameObject));
        if (prefab != null)
        {
            yield return new WaitForSeconds(0.3f);
            GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            // Waits a frame after instantiating before reading LevelInfo and PlayerPlace.Position
            // from the new level.
            yield return new WaitForEndOfFrame();
            levelInfo = go.GetComponent<LevelInfo>();
            Player.Instance.transform.position = PlayerPlace.Position;
            CanvasCamera.instance.MoveStartButton();
        }
    }

    /// <summary>
    /// Reads line number levelNumber (1-based) of the world's text asset. Waves are separated by
    /// '|' and enemy codes by ','. For example, "fs,ss|fb" gives two waves and adds 3 to
    /// enemiesCount. A levelNumber of 0, or a file with too few lines, leaves line empty and adds
    /// nothing.
    /// </summary>
    public void LoadWaveData()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("xmls2/" + ChooseLevel.scenes[levelName]);
        StringReader stringReader = new StringReader(textAsset.text);
        string line = string.Empty;
        for (int i = 0; i < levelNumber; i++)
        {
            line = stringReader.ReadLine();
        }
        if (!string.IsNullOrEmpty(line))
        {
            List<string> waveslist = line.Split('|').ToList();
            foreach (var item in waveslist)
            {
                List<string> wav = item.Split(',').ToList();
                waves.Add(wav);
                enemiesCount += wav.Count;
            }
        }
        stringReader.Close();
    }

    public void StartSpawn()
    {
        // Play begins here: the gunner aims and shoots, and enemies fire at him.
        Player.Instance.isDead = false;
        wave = StartCoroutine(Waves());
        if (SniperManager.Instance != null)
            SniperManager.Instance.StartSpawn();
    }
    bool pause;
    public void PauseSpawn()
    {
        pause = true;
    }
    public void UnPauseSpawn()
    {
        pause = false;
    }
    /// <summary>
    /// Waits one second, then spawns each wave's enemies timeBetweenSpawn apart, followed by a gap
    /// of wave.Count × timeBetweenWavesForOne. A 4-enemy wave with 0.5 gives a 2-second gap. The
    /// timers only add Time.deltaTime while pause is false, so pausing freezes the countdown rather
    /// than skipping it.
    /// </summary>
    IEnumerator Waves()
    {
        yield return new WaitForSeconds(1f);
        foreach (var wave in waves)
        {
            float t;
            foreach (var enemy in wave)
            {
                while (pause)
                {
                    yield return new WaitForEndOfFrame();
                }
                SpawnEnemy(enemy);
                t = 0;
                while (t < timeBetweenSpawn)
                {
                    while (pause)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    t += Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }
            }
            t = 0;
            float timeTillwave = wave.Count * timeBetweenWavesForOne;
            while (t < timeTillwave)
            {
                while (pause)
                {
                    yield return new WaitForEndOfFrame();
                }
                t += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Decrementing enemiesCount for an unknown code keeps the win check reachable, since that
    /// enemy will never die.
    /// </summary>
    void SpawnEnemy(string en)
    {
        string resource;
        enemiesRes.TryGetValue(en, out resource);
        if (!string.IsNullOrEmpty(resource))
        {
            Instantiate(Resources.Load(resource, typeof(GameObject)), levelInfo.SpawnPosition.position, levelInfo.SpawnPosition.rotation);

        }
        else
        {
            enemiesCount--;
        }
    }
    /// <summary>
    /// Snipers call this with false, so their deaths trigger the win check without being added to
    /// curDeadCounter. A scene without a SniperManager counts as having no snipers.
    /// </summary>
    public void DiedEnemiesCounter(bool countit = true)
    {
        if (countit)
            curDeadCounter++;
        if (curDeadCounter >= enemiesCount && (SniperManager.Instance == null || SniperManager.Instance.SnipersAllDead))
        {
            WinGame();
        }
    }
    public void LoseGame()
    {
        print("loose");
        StartCoroutine(Lose());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the loss screen appears 2.5 game seconds later before
    /// time is frozen.
    /// </summary>
    IEnumerator Lose()
    {
       
        yield return new WaitForSeconds(2.5f);
        GameUI.instance.EndGame(false, false);
        Time.timeScale = 0;

    }

    public void WinGame()
    {
        print("win");
        Player.Instance.isDead = true;
        bool firstOpenDemoOfPaidLevel = false;
        // The flag is set when level 1 of forest or iceland is won while that world's purchase
        // save is below 1. It is passed to EndGame along with the win.
        if (levelNumber == 1 && levelName != LevelType.desert)
        {
            if (levelName == LevelType.forest && SaveData.instance.GetSave(Prefs.ForestPurchase) < 1
            || (levelName == LevelType.iceland && SaveData.instance.GetSave(Prefs.IcelandPurchase) < 1))
            {
                firstOpenDemoOfPaidLevel = true;
            }
        }

        GameUI.instance.EndGame(true, firstOpenDemoOfPaidLevel);
        // Freezing timeScale makes Time.deltaTime zero, which stalls the wave timers and the
        // sniper countdown.
        Time.timeScale = 0;
        SaveData.instance.SetSave("levelCounter", levelNumber++);

        switch (levelName)
        {
            case LevelType.desert:
                SaveData.instance.SetSave(Prefs.DesertLevel, levelNumber++);
                break;
            case LevelType.forest:
                SaveData.instance.SetSave(Prefs.ForestLevel, levelNumber++);
                break;
            case LevelType.iceland:
                SaveData.instance.SetSave(Prefs.IcelandLevel, levelNumber++);
                break;
            default:
                break;
        }
    }
}
