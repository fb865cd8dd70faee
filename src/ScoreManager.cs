/*
 * Keeps a running score and rewrites the text on the object tagged "scoreText" at each change.
 * Awake adds 0 so it shows "score: 0" at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour 
{
	public static ScoreManager Instance;
	private int score;
	private Text scoreText;
	
	public void AddScore(int value)
	{
		score += value;
		scoreText.text = "score: " + score.ToString();
	}
	
	void Awake()
	{
		Instance = this;

		scoreText = GameObject.FindGameObjectWithTag("scoreText").GetComponent<Text>();
		AddScore(0);
	}
}
