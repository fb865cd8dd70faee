/*
 * Holds two scene transforms, a spawn position and a player place.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour
{
	public Transform SpawnPosition;
	public Transform PlayerPlace;
}
