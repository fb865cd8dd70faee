/*
 * Plays the freeze and airstrike power-up sounds through a static instance that Awake points at
 * the latest loaded copy.
 */
using UnityEngine;

public class GameSoundManager : MonoBehaviour
{
    public static GameSoundManager instance;

    public AudioSource freezePowerup;
    public AudioSource airstrikePowerup;


    void Awake()
    {
        instance = this;
    }


    public void PlayFreeze()
    {
        freezePowerup.Play();
    }

    public void PlayAirstrike()
    {
        airstrikePowerup.Play();
    }
}
