/*
 * Holds the scene names for the three level areas, the skills store and level selection.
 */
using UnityEngine;

public class Scenes 
{
	public static readonly string DesertScene = "DesertScene";
	public static readonly string ForestScene = "ForestScene";
	public static readonly string IcelandScene = "IcelandScene";
	public static readonly string SkillsStore = "SkillsStore";
	public static readonly string SelectLevel = "SelectLevel";
}
