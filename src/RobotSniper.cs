/*
 * A stationary enemy that faces the player on spawn and fires pooled alien bullets at random
 * intervals until it or the player dies. Hits from player bullets and airstrike areas lower its hp
 * and update a pooled health bar. When hp reaches zero it plays its death animation, pays out
 * money, and after a delay reports its death to SniperManager and LevelManager before destroying
 * itself.
 */
using System.Collections;
using UnityEngine;

public class RobotSniper : AlienBase
{
    [Header("Sniper")]
    public float timeBetweenShoot = 0;
    public GameObject sniperBulletPrefab;
    public Transform bulletSpawnTr;
    public float hp = 100f;
    public int priceForKill = 20;
    private float fullHp;

    private hpBar hpbar;
    public bool isDied;
    private Animator animator;
    private Transform playerTransform;

    private Coroutine delayDestroy;

    private void Start()
    {
        // Registering in Start keeps SniperManager from spawning a new pair while this one is
        // alive; DelayDestroy removes it again.
        SniperManager.Instance.aliveSnipersCount++;
        animator = GetComponent<Animator>();
        playerTransform = Player.Instance.transform;
        Vector3 dir = playerTransform.position - transform.position;
        // The extra -100 degrees offsets the sprite's own facing so it points at the player.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle - 100, Vector3.forward);
        fullHp = hp;
        // Health bars come from PoolManager and track this transform instead of being children of
        // it.
        hpbar = PoolManager.GetHpBar();
        hpbar.FollowTransform = transform;
        StartCoroutine(Shoot());
    }

    /// <summary>
    /// Each shot waits timeBetweenShoot plus a random 0–1.2 seconds, then restarts the coroutine.
    /// The chain ends once the sniper is dead or the player is dead.
    /// </summary>
    IEnumerator Shoot()
    {
        float time = Random.Range(0f, 1.2f);
        yield return new WaitForSeconds(timeBetweenShoot + time);
        if (!isDied && !Player.Instance.isDead)
        {
            animator.SetTrigger("shoot");
            PlaySound(SoundType.Shoot);
            Bullet bullet = PoolManager.getBullet(BulletType.AliensBullet);
            bullet.Init(BulletType.AliensBullet, bulletSpawnTr.position);
            if (!Player.Instance.isDead)
            {
                StartCoroutine(Shoot());
            }
        }
    }
    /// <summary>
    /// The trigger-enter, trigger-stay and collision handlers share the same rules. Because of the
    /// stay handler, a strike area keeps dealing AirDamage on every physics step while it overlaps
    /// the sniper.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!isDied)
        {
            if (other.gameObject.tag == Tags.Bullet)
            {
                // Deactivating rather than destroying the bullet suits the pooled bullets, and it
                // stops the same bullet from hitting again on later steps.
                other.gameObject.SetActive(false);
                AddDamage(Player.Instance.playerDamage);
            }
            if (other.gameObject.tag == Tags.StrikeArea)
            {
                AddDamage(StaticVariables.AirDamage);
            }
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (!isDied)
        {
            if (other.gameObject.tag == Tags.Bullet)
            {
                other.gameObject.SetActive(false);
                AddDamage(Player.Instance.playerDamage);
            }
            if (other.gameObject.tag == Tags.StrikeArea)
            {
                AddDamage(StaticVariables.AirDamage);
            }
        }
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (!isDied)
        {
            if (other.gameObject.tag == Tags.Bullet)
            {
                other.gameObject.SetActive(false);
                AddDamage(Player.Instance.playerDamage);
            }
            if (other.gameObject.tag == Tags.StrikeArea)
            {
                AddDamage(StaticVariables.AirDamage);
            }
        }
    }
    /// <summary>
    /// The bar shows hp as a fraction of the starting hp, so 40 of 100 shows 0.4. At zero or below
    /// it gets 0.001 and is then hidden. The delayDestroy check stops repeated hits from starting
    /// the death sequence more than once.
    /// </summary>
    public void AddDamage(float damage)
    {
        hp -= damage;
        float t = hp > 0 ? hp / fullHp : 0.001f;
        hpbar.SetValue(t);
        if (hp <= 0)
        {
            hpbar.gameObject.SetActive(false);
            if (delayDestroy == null)
            {
                delayDestroy = StartCoroutine(DelayDestroy());
            }
        }
    }
    /// <summary>
    /// Setting isDied first blocks further damage and shooting during the 1.5-second death
    /// animation. The alive count is lowered before DiedEnemiesCounter runs, so SnipersAllDead can
    /// already be true when the win is checked. Setting isTimerActive re-arms SniperManager's
    /// countdown for the next pair.
    /// </summary>
    IEnumerator DelayDestroy()
    {
        isDied = true;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        animator.SetTrigger("die");
        //аудио
        PlaySound(SoundType.Die);
        MoneyManager.Instance.AddMoney(priceForKill);
        yield return new WaitForSeconds(1.5f);
        SniperManager.Instance.isTimerActive = true;
        SniperManager.Instance.aliveSnipersCount--;
        LevelManager.Instance.DiedEnemiesCounter(false);
        Destroy(gameObject);
    }
}
