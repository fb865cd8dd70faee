/*
 * Runs a countdown on a single postament and shows it in a UI Text. While isTimerActive is set
 * elsewhere, Update lowers timeLeft. When it reaches zero, the postament spawns a sniper as its
 * child at its own position, resets the time, clears the text, and stops the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SniperPostament : MonoBehaviour
{
    public float timeBetweenGeneration;
    public GameObject sniperPrefab;
    private GameObject sniperChildGO;
    public Text timerText;
    private float timeLeft;
    [HideInInspector]
    public bool isTimerActive;
    public bool isTimeExist;

    // Use this for initialization
    void Start()
    {
        timerText.text = timeBetweenGeneration.ToString();
        timeLeft = timeBetweenGeneration;
    }
    void CreateSniper()
    {
        sniperChildGO = Instantiate(sniperPrefab, transform.position, Quaternion.identity) as GameObject;
        sniperChildGO.transform.parent = transform;
    }
    // Update is called once per frame
    void Update()
    {
        UpdateTimer();
    }

    void UpdateTimer()
    {
        if (isTimerActive)
        {
            timeLeft -= Time.deltaTime;
            // The int cast truncates, so 2.7 seconds left displays as "2".
            timerText.text = ((int)timeLeft).ToString();
            if (timeLeft <= 0)
            {
                CreateSniper();
                timeLeft = timeBetweenGeneration;
                timerText.text = string.Empty;
                isTimerActive = false;
            }
        }

    }
}
