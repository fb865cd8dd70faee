/*
 * Counts down once per second from timer, showing each number, then starts enemy spawning through
 * LevelManager and clears the text; each step starts a fresh coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartTimer : MonoBehaviour
{
    public Text timerText;
    public int timer = 3;

    void Start()
    {
        Time.timeScale = 1;
        timerText.text = timer.ToString();
        StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(1);
        timer--;
        timerText.text = timer.ToString();
        if(timer!=0)
            StartCoroutine(Timer());
        else
        {
            LevelManager.Instance.StartSpawn();
            timerText.text = string.Empty;
            StopCoroutine(Timer());
        }
    }
}
