/*
 * Moves a pooled projectile each frame along dir until TimeToLive passes, then deactivates it;
 * OnDisable clears isUsed for reuse. Init sets the pose and direction, then activates the object.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    public BulletType type;
    public float speed=1;
    public float TimeToLive=1.5f;

    [HideInInspector]
    public bool isUsed;
	public Vector3 dir;
	Transform myTransform;
	float time;

    private void Awake() {
        myTransform = transform;
    }
    public void OnEnable() {
        time = 0;
    }
    public void Init(BulletType type, Vector3 position) {
        // With a zero direction, player bullet types get dir zero and stay in place.
        Init(type, position, Vector3.zero);
    }
    public void Init(BulletType type, Vector3 position, Vector3 direction) {
		position.z = -0.3f;
        myTransform.position = position;
        myTransform.rotation = Quaternion.identity;
		myTransform.up = -direction.normalized;
        switch (type) {
            case BulletType.Player0Bullet:
            case BulletType.Player1Bullet:
            case BulletType.Player2Bullet:
            case BulletType.Player3Bullet:
            case BulletType.Player4Bullet:
				dir = direction;
                break;
            case BulletType.AliensBullet:
            case BulletType.SniperBullet:
				// Alien and sniper bullets aim at the player's position at Init time. If there is
				// no player, dir keeps its value from the bullet's last use.
				if (Player.Instance != null){
					dir = Player.Instance.transform.position;
					dir = dir - myTransform.position;
					dir.Normalize();
					myTransform.forward = dir.normalized;	
				}
                break;
        }
        gameObject.SetActive(true);
    }
	void Update() {
		
		// The check runs before the increment, so the bullet still moves on the frame that
		// deactivates it.
		if (time > TimeToLive) {
			gameObject.SetActive(false);
		}
		time+= Time.deltaTime;
		// For example, speed 1 with a unit dir covers 150 world units per second.
		myTransform.Translate(dir * speed * Time.deltaTime * 150, Space.World);
	}

    void OnDisable() {
        isUsed = false;
    }
}
