/*
 * Spawns snipers in pairs on tagged postaments. StartSpawn collects the postaments and starts a
 * countdown. When it expires, Update spawns a pair if no sniper is alive, picks a new randomized
 * delay, and stops the timer. A dying RobotSniper sets isTimerActive again and lowers
 * aliveSnipersCount, which also drives SnipersAllDead for LevelManager's win check.
 */
using System.Collections.Generic;
using UnityEngine;

public class SniperManager : MonoBehaviour
{
    public static SniperManager Instance;
    public bool SnipersAllDead { get { return aliveSnipersCount == 0; } }
    public float timeBetweenGeneration;
    public GameObject sniperPrefab;

    private float timeLeft;
    [HideInInspector]
    public bool isTimerActive;
    public List<Transform> postaments;
    [HideInInspector]
    public int aliveSnipersCount;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    public void StartSpawn()
    {
        GameObject[] posts = GameObject.FindGameObjectsWithTag(Tags.Postament);
        isTimerActive = true;
        foreach (var item in posts)
        {
            postaments.Add(item.transform);
        }
        timeLeft = timeBetweenGeneration;
    }
    /// <summary>
    /// Spawns at a random postament and at its neighbour: the next one, or the previous one if the
    /// pick is the last. With 3 postaments, index 2 spawns at 2 and 1. With a single postament,
    /// only one sniper appears.
    /// </summary>
    void CreateSniper()
    {
        if (postaments == null || postaments.Count == 0)
            return;
        int randomNumber = Random.Range(0, postaments.Count);
        Instantiate(sniperPrefab, postaments[randomNumber].position, Quaternion.identity);
        if (randomNumber < postaments.Count - 1)
        {
            Instantiate(sniperPrefab, postaments[randomNumber + 1].position, Quaternion.identity);
        }
        else if (randomNumber == postaments.Count - 1 && randomNumber > 0)
        {
            Instantiate(sniperPrefab, postaments[randomNumber - 1].position, Quaternion.identity);
        }
    }

    void Update()
    {

        if (isTimerActive)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                if (aliveSnipersCount == 0)
                {
                    CreateSniper();
                }

                // Later levels get shorter delays. At CurrentLevel 10, minusNumber is 1.5, so
                // 1.5–5.5 seconds are added to timeBetweenGeneration. Above level 20 the offset
                // turns negative.
                float minusNumber = ((20 - StaticVariables.CurrentLevel) * 0.15f);
                float time = Random.Range(0f + minusNumber, 4f + minusNumber);
                timeLeft = timeBetweenGeneration + time;
                // The timer stays off until a sniper death re-arms it, so the next spawn waits for
                // a kill.
                isTimerActive = false;
            }
        }
    }
}
