/*
 * Runs a one-shot air strike marker that is reset each time the object is enabled: it centres on
 * screen and blocks player shooting. The first press arms the marker, which then follows the
 * pointer until release. On release it plays a sound, hides the sprite, restores player shooting,
 * asks the UI to reload the strike and starts a timed chain On, then Off, then OffObject. That
 * chain shows the strike child after 1.5 seconds and enables the damage collider 0.7 seconds
 * later. It shakes the marker for about 0.9 seconds, turns the collider off and deactivates the
 * object after one more second.
 */
using UnityEngine;
using System.Collections;

public class AirStrikeArea : MonoBehaviour {
	
	bool firstDown;
	public Collider2D circleCollider;
	public SpriteRenderer spriteRenderer;
	public GameObject strike;
	bool move = true;
	bool shoot;
	bool runcor;
	Vector3 pos;
	
	void Awake () {
		strike = transform.GetChild (0).gameObject;

	}

	/// <summary>
	/// Every flag is reset here so that re-enabling the same object runs a fresh strike.
	/// </summary>
	void OnEnable(){
		Vector3 positionAirStrike = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
		positionAirStrike.z = 0;
		transform.position = positionAirStrike;
		spriteRenderer.enabled = true;
		firstDown = false;
		circleCollider.enabled = false;
		strike.SetActive (false);
		move = true;
		shoot = false;
		runcor = false;
		Player.Instance.allowShoot = false;
	}
	
	void Update () {
		// Once released, all pointer input is ignored while the coroutines run.
		if (shoot)
			return;


		// For example, a 568-pixel-tall screen gives a scale of 0.5.
		spriteRenderer.transform.localScale = new Vector3(Screen.height/1136f,Screen.height/1136f,0);
		if (!firstDown) {
			// The press must start after enabling, so a button already held when the marker
			// appears cannot fire it on release.
			if (Input.GetMouseButtonDown (0)) {
				firstDown = true;
			}
		} else {
			if (move){
				Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				mousePos.z = 0;
				transform.position = mousePos;
			}
		}
		// The runcor flag stops a second release from starting another coroutine chain.
		if (!runcor && firstDown && Input.GetMouseButtonUp (0)) {
			GameSoundManager.instance.PlayAirstrike();
			move = false;
			shoot = true;
			runcor = true;
			spriteRenderer.enabled = false;
			Player.Instance.allowShoot = true;
			GameUI.instance.ReloadAirStrike ();
			StartCoroutine (On ());
		}
	}
	
	IEnumerator On () {
		yield return new WaitForSeconds (1.5f);

		strike.SetActive (true);
		yield return new WaitForSeconds (0.7f);
		circleCollider.enabled = true;
		yield return new WaitForEndOfFrame();
		// The shake in Off jitters around this point, so it must be captured before Off starts.
		pos = transform.position;
		StartCoroutine (Off ());
	}
	
	IEnumerator Off () {

		float t = 0;
		while (t < 0.9f) {

			yield return new WaitForEndOfFrame();
			// One offset is used for both x and y, so the marker jumps along a diagonal: r = 0.1
			// moves it to (x+0.1, y+0.1).
			float r = Random.Range(-0.2f,0.2f);
			transform.position = new Vector3(pos.x + r,pos.y + r,pos.z);
			// The time accumulates after each end-of-frame wait, so the shake lasts roughly 0.9
			// seconds whatever the frame rate.
			t += Time.deltaTime;
		}
		circleCollider.enabled = false;
		StartCoroutine (OffObject ());
	}

	IEnumerator OffObject () {
		yield return new WaitForSeconds (1f);
		gameObject.SetActive (false);
	}

}
