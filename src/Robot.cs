/*
 * Drives an enemy along a waypoint graph, taking damage and dying, and makes every enemy turn and
 * fire once one reaches a waypoint with no successors. Start waits for Waypoints.ready, then
 * registers in the static robots list, takes an hp bar and only then enables movement. Damage from
 * bullets or the strike area goes through AddDamage. Reaching zero hp starts a single
 * DelayDestroy, which awards money and, after 1.06 seconds, reports to LevelManager and destroys
 * the robot. OnDestroy removes it from the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Robot : AlienBase {

    [Header("Robot")]
    public float hp;
    [HideInInspector]
    public float speed=1;
    public float normalSpeed=1.25f;

	/// <summary>
	/// This holds the starting hp from Start and is the denominator for the hp bar ratio.
	/// </summary>
	float fullHp;
	hpBar hpbar;

	public ParticleSystem freezeparticle;
	Transform[]waypoints;
	WayPoint wayPoint;
	int currentPoint=0;
    Transform myTransform;
    bool isDied;
    public bool canShoot = true;
    public Transform bulletSpawnTr;
    /// <summary>
    /// Shared by all robots: a robot is added only after waypoints are ready, and removed in
    /// OnDestroy.
    /// </summary>
    public static List<Robot> robots = new List<Robot>();
	Transform playerTransform;
	public bool isMoving = false;
	[HideInInspector]
	public Animator animator;
    public int priceForKill = 10;
    Coroutine delayDestroy;
    bool isShooting;
    
    IEnumerator Start () {
        speed = normalSpeed;
        myTransform = transform;
		animator = GetComponent<Animator> ();

		while (!Waypoints.ready) {
			yield return new WaitForEndOfFrame();
		}
		waypoints = Waypoints.Instance.waypoints;
		wayPoint = Waypoints.Instance.firstWayPoint;
		robots.Add (this);
		fullHp = hp;
		hpbar = PoolManager.GetHpBar();
		hpbar.FollowTransform = transform;
		isMoving = true;
	}
	void Update(){
		if (!isDied){
			MoveUpdate();
		}
	}

	void MoveUpdate(){
		if(isMoving){
		// A waypoint with no nextpoints marks the end of the path.
		if (wayPoint != null && wayPoint.nextpoints.Count > 0) {
			myTransform.position = Vector3.MoveTowards (myTransform.position, wayPoint.position, speed * Time.deltaTime);
			Vector3 dir = wayPoint.position - myTransform.position;
			transform.up = Vector3.RotateTowards (transform.up, dir, speed * Time.deltaTime, 0.0f);
			// An exact comparison works because MoveTowards returns the target itself once it is
			// within one step.
			if (myTransform.position == wayPoint.position && wayPoint.nextpoints.Count > 0) {
				if (wayPoint.nextpoints.Count == 1){
					wayPoint = wayPoint.nextpoints[0].WayPoint;
				}
				else{
					// The integer Range excludes its maximum, so each of the Count successors is
					// equally likely.
					int rndpoint = UnityEngine.Random.Range(0,wayPoint.nextpoints.Count);
					wayPoint = wayPoint.nextpoints[rndpoint].WayPoint;
				}
				
			}
			}
			else {
					isMoving = false;
					// This stops every registered robot, so later robots never walk on to this
					// point; ShootNow keeps a second call from starting a new loop.
					StopAliensAndShoot();
				}
			}
	}
	
	void OnTriggerEnter2D (Collider2D other) {
        if (!isDied) {
            if (other.gameObject.tag == Tags.Bullet) {
                other.gameObject.SetActive(false);
                AddDamage(Player.Instance.playerDamage);
            }
            // Damage is applied once per entry, so a collider that stays inside deals nothing
            // more.
            if (other.gameObject.tag == Tags.StrikeArea) {
                AddDamage(StaticVariables.AirDamage);
            }
        }
	}
	void OnCollisionEnter2D (Collision2D other) {
        if (!isDied) {
            if (other.gameObject.tag == Tags.Bullet) {
                other.gameObject.SetActive(false);
                AddDamage(Player.Instance.playerDamage);
            }
            if (other.gameObject.tag == Tags.StrikeArea) {
                AddDamage(StaticVariables.AirDamage);
            }
		}
	}

	public void AddDamage(float damage){
		hp-=damage;
		// For example, fullHp 100 and hp 25 give 0.25, while hp -5 gives 0.001.
		float percent = hp>0?hp/fullHp:0.001f;
		hpbar.SetValue(percent);
		if (hp<=0) {
			hpbar.gameObject.SetActive(false);
            // StartCoroutine runs DelayDestroy up to its first wait at once, so isDied is set and
            // the collider is off before any later hit.
            if (delayDestroy == null) {
                delayDestroy = StartCoroutine(DelayDestroy());
            }
        }
	}

    IEnumerator DelayDestroy() {
        isDied = true;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        animator.SetTrigger("die");
        PlaySound(SoundType.Die);
        animator.speed = 1;
        MoneyManager.Instance.AddMoney(priceForKill);
        yield return new WaitForSeconds(1.06f);
        LevelManager.Instance.DiedEnemiesCounter(true);
        delayDestroy = null;
        Destroy(gameObject);
    }
	public void LookAtPlayer () {
		playerTransform = GameObject.FindGameObjectWithTag("player_center").transform;
		Vector3 dir = playerTransform.position - myTransform.position;
		float angleTur =Mathf.Atan2(dir.y, dir.x)*Mathf.Rad2Deg;
		// Atan2 gives the angle from +x, so a player straight above (90 degrees) gives a z
		// rotation of -10 degrees.
		transform.rotation = Quaternion.AngleAxis(angleTur - 100, Vector3.forward);
	}

	public void ShootNow () {
		// One shoot chain per robot: a later robot reaching the end does not add another.
		if (isShooting) return;
		isShooting = true;
		StartCoroutine(Shoot(1f));
	}

    public IEnumerator Shoot(float time) {
        // The first shot comes after time plus 0 to 0.8 seconds.
        float dTimes = UnityEngine.Random.Range(0f, 0.8f);
        yield return new WaitForSeconds(time+dTimes);
        // canShoot and the robot's death gate only the shot; the loop keeps running while the player
        // lives.
        if (!Player.Instance.isDead && canShoot && !isDied) {
            animator.SetTrigger("shoot");
            PlaySound(SoundType.Shoot);
            Bullet bullet = PoolManager.getBullet(BulletType.AliensBullet);
            bullet.Init(BulletType.AliensBullet, bulletSpawnTr.position);
        }
        yield return new WaitForSeconds(0.5f);
        if (!Player.Instance.isDead) {
            dTimes = UnityEngine.Random.Range(0f, 0.8f);
            // Each round passes a larger base delay. For example, 1 plus a draw of 0.3 makes the
            // next call wait 1.3 plus a new 0 to 0.8.
            StartCoroutine(Shoot(dTimes+time));
        }
    }

    void OnDestroy() {
		robots.Remove(this);
	}
	
	/// <summary>
	/// Iterates the shared list; ShootNow only starts coroutines, so the list is not changed during
	/// the loop.
	/// </summary>
	public static void StopAliensAndShoot() {
		foreach (var r in robots) {
			r.isMoving=false;
			r.LookAtPlayer();
			r.ShootNow();
		}
	}
}
