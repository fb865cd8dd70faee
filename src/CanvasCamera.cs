/*
 * Keeps a shared handle to the UI canvas, hides the air-strike area at startup, binds the canvas
 * to the main camera, and places the start-spawn button over the level's spawn point until
 * StartSpawn hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasCamera : MonoBehaviour
{
    public static CanvasCamera instance;
    public RectTransform StartSpawnButton;
    public Transform AirStrikeArea;

    [HideInInspector]
    public RectTransform rect;
    public CanvasScaler scaler;
    
    void Awake()
    {
        scaler = gameObject.GetComponent<CanvasScaler>();
        instance = this;
        rect = (RectTransform)transform;
        AirStrikeArea.gameObject.SetActive(false);
        gameObject.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void MoveStartButton()
    {
        // Screen pixels divided by scaleFactor become canvas units, then half the canvas size is
        // subtracted: at scale 2 on 1920x1080, screen point (960,540) becomes
        // (480,270)-(480,270)=(0,0).
        StartSpawnButton.anchoredPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, LevelManager.Instance.levelInfo.SpawnPosition.position) / scaler.scaleFactor - (rect.sizeDelta / 2);
    }

    public void StartSpawn()
    {
        StartSpawnButton.gameObject.SetActive(false);
    }
}
