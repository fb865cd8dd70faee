// The prefabs the game loads through Resources, built in code: the bullet pool, the enemies and one stage
// layout for every level of every region. Values are such that a level is won by shooting the robots and
// snipers, and lost by doing nothing.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class GamePrefabs
{
    public static void Register()
    {
        // Each path maps to a builder that EngineHost runs the first time Resources asks for that
        // path, so these strings must match what the game loads; GameScenes.Level loads
        // Enemies/sniper this way.
        EngineHost.RegisterPrefab("Prefabs/PoolManager", Pool);
        // Arguments are hit points, normal speed and coins for a kill: robotF has 40 hp, moves at
        // 1.25 and pays 10, while the two mini bosses have 120 and 160 hp.
        EngineHost.RegisterPrefab("Enemies/robotF", () => Robot("robotF", 40, 1.25f, 10));
        EngineHost.RegisterPrefab("Enemies/robotS", () => Robot("robotS", 60, 0.9f, 15));
        EngineHost.RegisterPrefab("Enemies/robot_miniBossF", () => Robot("robot_miniBossF", 120, 1.1f, 30));
        EngineHost.RegisterPrefab("Enemies/robot_miniBossS", () => Robot("robot_miniBossS", 160, 0.8f, 40));
        EngineHost.RegisterPrefab("Enemies/sniper", Sniper);
        // Every LevelType gets twelve paths, Levels/<type>lvl1 to Levels/<type>lvl12, and all of
        // them share the one Stage builder, so every level has the same layout.
        foreach (LevelType type in Enum.GetValues(typeof(LevelType)))
            for (int n = 1; n <= 12; n++)
                EngineHost.RegisterPrefab("Levels/" + type + "lvl" + n, Stage);
    }

    static GameObject Pool()
    {
        PoolManager pool = Add<PoolManager>("PoolManager");
        // Walks the enum by numeric value, so every BulletType from Player0Bullet to AliensBullet
        // inclusive gets one prefab in pool.bulletPrefabs, in that order; a value outside that
        // range gets none.
        for (BulletType type = BulletType.Player0Bullet; type <= BulletType.AliensBullet; type++)
        {
            // AliensBullet goes on the EnemyShots layer and the rest on GunnerShots;
            // GameHost.Setup makes those layers ignore Enemies and Gunner, so no shot hits its own
            // side.
            bool enemy = type == BulletType.AliensBullet;
            Bullet bullet = Go(type.ToString(), null, true, Tags.Bullet, enemy ? EnemyShots : GunnerShots).AddComponent<Bullet>();
            bullet.type = type;
            bullet.speed = enemy ? 0.1f : 0.2f;
            CircleCollider2D collider = bullet.gameObject.AddComponent<CircleCollider2D>();
            // As a trigger, the bullet gets OnTriggerEnter2D from EngineHost.Physics when it
            // overlaps a solid enemy or gunner circle.
            collider.isTrigger = true;
            collider.radius = 0.15f;
            pool.bulletPrefabs.Add(bullet);
        }
        hpBar bar = Add<hpBar>("hpBar");
        bar.slider = bar.gameObject.AddComponent<Slider>();
        pool.hp_bar = bar.gameObject;
        return pool.gameObject;
    }

    static GameObject Enemy(AlienBase alien)
    {
        GameObject go = alien.gameObject;
        go.tag = Tags.Enemy;
        go.layer = Enemies;
        go.AddComponent<Animator>();
        // A solid circle of radius 0.5; with a bullet's 0.15, the two count as touching when their
        // centres are 0.65 units apart or less.
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        alien.sounds = Sounds(go);
        return go;
    }

    static GameObject Robot(string name, float hp, float speed, int price)
    {
        Robot robot = Add<Robot>(name);
        robot.hp = hp;
        robot.normalSpeed = speed;
        robot.priceForKill = price;
        // The muzzle sits 0.6 below the point where the robot is built, towards the gunner's place
        // at y -4 in every stage; the sniper's muzzle is 0.6 above instead.
        robot.bulletSpawnTr = Go("Muzzle", robot.gameObject).At(0, -0.6f).transform;
        robot.freezeparticle = Add<ParticleSystem>("Frost", robot.gameObject);
        return Enemy(robot);
    }

    static GameObject Sniper()
    {
        RobotSniper sniper = Add<RobotSniper>("sniper");
        sniper.hp = 40;
        sniper.timeBetweenShoot = 1.5f;
        sniper.priceForKill = 20;
        sniper.bulletSpawnTr = Go("Muzzle", sniper.gameObject).At(0, 0.6f).transform;
        return Enemy(sniper);
    }

    /// <summary>Spawn gate top left, the gunner bottom centre, a path that forks once, two postaments.</summary>
    static GameObject Stage()
    {
        GameObject stage = Go("Stage");
        LevelInfo info = stage.AddComponent<LevelInfo>();
        info.SpawnPosition = Go("Spawn", stage).At(-8, 4).transform;
        info.PlayerPlace = Add<PlayerPlace>("PlayerPlace", stage).gameObject.At(0, -4).transform;
        Waypoints path = Add<Waypoints>("Waypoints", stage);
        Vector2[] points = { new Vector2(-4, 3), new Vector2(0, 3.6f), new Vector2(-1.5f, 1.5f), new Vector2(3, 2), new Vector2(3.5f, 1) };
        // next[i] holds the indexes of the points after point i: point 0 forks to 1 or 2, both
        // lead to 3, 3 leads to 4, and 4 has no next points, so it ends the path.
        int[][] next = { new[] { 1, 2 }, new[] { 3 }, new[] { 3 }, new[] { 4 }, new int[0] };
        var way = new WayPoint[points.Length];
        for (int i = 0; i < points.Length; i++)
            way[i] = Add<WayPoint>("Point" + i, path.gameObject).gameObject.At(points[i].x, points[i].y).GetComponent<WayPoint>();
        for (int i = 0; i < points.Length; i++)
            foreach (int j in next[i]) way[i].nextpoints.Add(new WayPointLink { WayPoint = way[j] });
        path.firstWayPoint = way[0];
        path.waypoints = Array.ConvertAll(way, w => w.transform);
        Go("PostamentLeft", stage, true, Tags.Postament).At(-6.5f, -1.5f);
        Go("PostamentRight", stage, true, Tags.Postament).At(6.5f, -1.5f);
        return stage;
    }
}
