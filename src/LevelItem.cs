/*
 * Caches its own Button in Awake so ChooseLevel can toggle it along with Lock and Number.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour 
{
    public GameObject Lock;
    public GameObject Number;
    [HideInInspector]
    public Button button;

    void Awake()
    {
        button = GetComponent<Button>();
    }
}
