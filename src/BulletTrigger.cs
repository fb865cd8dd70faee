/*
 * Destroys any object tagged "Bullet" that enters this object's 2D trigger.
 */
using UnityEngine;

public class BulletTrigger : MonoBehaviour {
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Bullet") {
			Destroy(other.gameObject);
		}
	}
}
