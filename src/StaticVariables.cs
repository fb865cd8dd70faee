using UnityEngine;

/// <summary>
/// Содержит в себе данные, доступные в любом скрипте без необходимости получения ссылки на другие скрипты.
/// </summary>
public static class StaticVariables
{
    /// <summary>
    /// The current area, saved as LastAreaPlayed and moved to the next area by PressNextLevel after
    /// level 12.
    /// </summary>
    public static LevelType CurrentLevelType;

    // Текущим уровень.
    public static int CurrentLevel;

    //Длительность замедления.
    public static float FreezeTime = 3;

    //Перезарядка замедления
    public static float FreezeReload = 12.0f;

    // Кол-во урона, которое способен нанести артиллеристский удар.
    public static float AirDamage = 200;

    // Перезарядкаартиллерии
    public static float StrikeReload = 15;
}
