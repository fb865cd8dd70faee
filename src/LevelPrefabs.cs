/*
 * Serializable pair of an integer id with an environment GameObject.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelPrefabs
{
	public int id;
	public GameObject environment;
}
