/// <summary>
/// Numbers are fixed explicitly, so reordering members keeps each value.
/// </summary>
public enum SkillType {
	Health = 0,
	Armor = 1,
	WRate = 2,
	Hero = 3,
	Awesome = 4,
	WPower = 5
}
public enum ScreenPosition{
	UpperLeft, UpperMiddle,UpperRight, Left, Middle, Right, LowerLeft, LowerMiddle, LowerRight

}
/// <summary>
/// Order sets values; inserting a tier shifts later ones.
/// </summary>
public enum Skills
{
	Health1, Health2, Health3, Armor1, Armor2, Armor3, WRate1, WRate2, WRate3, WRate4, Hero,Awesome, WPower1, WPower2, WPower3, WPower4
}
public enum SoundType
{
	Die, Shoot, Reloading
}
/// <summary>
/// Saves and the area slider hold these numbers.
/// </summary>
public enum LevelType
{
	desert = 0, forest = 1, iceland = 2
}
/// <summary>
/// The saved weapon number is cast to this, so the player bullets keep 0 to 4.
/// </summary>
public enum BulletType
{
	Player0Bullet = 0, Player1Bullet = 1, Player2Bullet = 2, Player3Bullet = 3, Player4Bullet = 4, AliensBullet, SniperBullet
}
