/*
 * Holds the tag strings that Player compares colliders against and PoolManager puts on bullets.
 * Comparisons are case-sensitive, so "Enemy" must match exactly.
 */
using UnityEngine;

public class Tags 
{
	public static readonly string Bullet = "bullet";
	public static readonly string Player = "player";
	public static readonly string SniperBullet = "sniperBullet";
	public static readonly string Postament = "postament";
	public static readonly string Enemy = "Enemy";
	public static readonly string StrikeArea = "StrikeArea";
}
