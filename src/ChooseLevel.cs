/*
 * Drives the level-select screen for one world. On Start it reads that world's stored level from
 * PlayerPrefs and unlocks each LevelItem whose GameObject name, parsed as an integer, is at or
 * below that value. Locked items show their lock and have their button disabled. StartLevel
 * destroys the SoundsManager object if one exists, records the chosen world and level in
 * StaticVariables, and loads the scene mapped in scenes, a table LevelManager also reads to locate
 * wave data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ChooseLevel : MonoBehaviour
{
    public LevelType type;
    public List<LevelItem> levels = new List<LevelItem>();

    /// <summary>
    /// Maps each world to its scene name; LevelManager reuses these names to find the wave text
    /// file for the world.
    /// </summary>
    public static Dictionary<LevelType, string> scenes = new Dictionary<LevelType, string>
    {
        { LevelType.desert , Scenes.DesertScene},
        { LevelType.forest, Scenes.ForestScene},
        { LevelType.iceland, Scenes.IcelandScene}
    };

    void Start()
    {
        int val = 0;
        switch (type)
        {
            case LevelType.desert:
                // GetInt returns 0 when the key was never saved, so on a fresh install only items
                // whose names parse to 0 or less are unlocked.
                val = PlayerPrefs.GetInt(Prefs.DesertLevel);
                break;
            case LevelType.forest:
                val = PlayerPrefs.GetInt(Prefs.ForestLevel);
                break;
            case LevelType.iceland:
                val = PlayerPrefs.GetInt(Prefs.IcelandLevel);
                break;
        }

        foreach (var item in levels)
        {
            int levelvalue = 0;
            // A name that fails to parse leaves levelvalue at 0, so it counts as unlocked; with a
            // stored value of 3, items named "1" to "3" unlock and "4" stays locked.
            int.TryParse(item.gameObject.name, out levelvalue);
            if (levelvalue <= val)
            {
                item.Number.SetActive(true);
                item.Lock.SetActive(false);
                item.button.interactable = true;
            }
            else
            {
                item.Number.SetActive(false);
                item.Lock.SetActive(true);
                item.button.interactable = false;
            }
        }
    }
    public void StartLevel(int num)
    {
        if (SoundsManager.Instance != null)
            Destroy(SoundsManager.Instance.gameObject);

        StaticVariables.CurrentLevelType = type;
        StaticVariables.CurrentLevel = num;
        Application.LoadLevel(scenes[type]);
    }
}
