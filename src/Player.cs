/*
 * Drives the player character: it turns toward the mouse, fires pooled bullets, reloads and takes
 * damage. Start loads saved upgrade values through SaveData and mirrors health and armor on the
 * GameUI sliders. Update runs only while isDead is false; it shoots through PoolManager, spends
 * the magazine and starts the Reloading coroutine when the magazine is empty. Damage drains armor
 * first, then health, and calls Death, which stops any reload and reports the loss to
 * LevelManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour {
	public static Player Instance;
	public Animator animator;
	public Transform bulletSpawnTr;
	
	[HideInInspector]
	public bool isDead = true;
	public bool allowShoot = true;
	public float timeBetweenShoots = 0.75f;
	
	/// <summary>
	/// Picks both the pooled bullet kind and the index into shoots; Start replaces it with the
	/// saved CurrentWeapon value cast to BulletType.
	/// </summary>
	BulletType bulletType = BulletType.Player1Bullet;
	public float playerDamage = 20;
	public int catridgeCopacity = 15;
	[Range(0.4f, 5f)]
	public float reloadTime = 2;
	
	private bool canShoot = true;
	private Transform myTransform;
	public int health = 100;

	public int armor = 100;

	public int aliensDamage;

	[Header("sounds")]
	public SoundEnumDict sounds;
	public AudioClip reloadStart;
	public AudioClip reloadEnd;
	public AudioClip[] shoots;

	float lastShoot;
	int currentCatridge;
	float t;
	bool playedSecondPart;
	Coroutine reloading;


	void Awake()
	{
		Instance = this;
		myTransform = transform;
		currentCatridge = catridgeCopacity;
	}
	
	void Start () 
	{
		InitialSkills();
	}

	/// <summary>
	/// GetSave returns 0 for a missing key, so a 0 for health or armor counts as unset and becomes
	/// 100.
	/// </summary>
	void InitialSkills()
	{
		//health
		health = SaveData.instance.GetSave(Prefs.Health);
		if(health == 0)
			health = 100;
		GameUI.instance.healthSlider.value = health;
		//armor
		armor = SaveData.instance.GetSave(Prefs.Armor);
		if(armor == 0)
			armor = 100;
		GameUI.instance.armorSlider.value = armor;

		//wrate
		int _rate = SaveData.instance.GetSave(Prefs.WRate);
		_rate = Mathf.Clamp(_rate, 0, 20);
		// Each saved rate point cuts 0.01 s from the gap between shots. With the default 0.75 and
		// a saved 35, clamped to 20, the gap becomes 0.55 s.
		timeBetweenShoots -= (_rate / 100f);
		//wpower
		float _power = SaveData.instance.GetSave(Prefs.WPower);
		playerDamage = _power;
		// A saved power under 10, including an unset 0, falls back to 14 damage.
		if(_power < 10)
			playerDamage = 14;

		//hero
		if(SaveData.instance.GetSave(Prefs.Hero) == 1)
		{
			armor += 10;
			GameUI.instance.armorSlider.value = armor;
			health += 10;
			GameUI.instance.healthSlider.value = health;
		}

		//awesome
		if(SaveData.instance.GetSave(Prefs.Awesome) == 1)
		{
			armor += 10;
			GameUI.instance.armorSlider.value = armor;
			health += 10;
			GameUI.instance.healthSlider.value = health;
			timeBetweenShoots -= 0.01f;
		}

		int weapon = SaveData.instance.GetSave(Prefs.CurrentWeapon);
		bulletType = (BulletType)weapon;
	}
	
	void Update ()
	{
		if(!isDead)
		{
			RotateUpdate();

			// Fires at most once per frame, and only while holding the left button, off any UI
			// button, after the cooldown and with rounds left.
			if(Input.GetMouseButton(0) && allowShoot && !WasJustADamnedButton() && lastShoot + timeBetweenShoots < Time.time && currentCatridge > 0)
			{
				// Same screen-space aim as RotateUpdate, normalized so the bullet gets a unit
				// direction.
				Vector3 _dir = Input.mousePosition;
				Vector3 _scr = Camera.main.WorldToScreenPoint(transform.position);
				_dir.x -= _scr.x;
				_dir.y -= _scr.y;
				_dir.Normalize();
				animator.SetTrigger("shoot");

				PlaySound(SoundType.Shoot, shoots[(int)bulletType]);

				Bullet _bullet = PoolManager.getBullet(bulletType);
				_bullet.Init(bulletType, bulletSpawnTr.position, new Vector3(_dir.x, _dir.y));
				lastShoot = Time.time;

				currentCatridge--;
				// The magazine bar shows the remaining fraction: with 15 rounds, after three shots
				// it is 12/15 = 0.8.
				GameUI.instance.reloadSlider2.fillAmount = currentCatridge <= 0 ? 0 : ((float)currentCatridge / catridgeCopacity);
				if(currentCatridge <= 0)
				{
					reloading = StartCoroutine(Reloading());
				}
			}
		}
	}

	void PlaySound(SoundType type)
	{
		AudioSource _source = null;
		if(sounds.Dic.TryGetValue(type, out _source))
		{
			_source.Play();
		}
	}

	void PlaySound(SoundType type, AudioClip clip)
	{
		AudioSource _source = null;
		if(sounds.Dic.TryGetValue(type, out _source))
		{
			_source.PlayOneShot(clip);
		}
	}

	bool isPlaying(SoundType type)
	{
		AudioSource _source = null;
		if(sounds.Dic.TryGetValue(type, out _source))
		{
			return _source.isPlaying;
		}
		return false;
	}

	/// <summary>
	/// True only when the pointer is over UI and the selected object carries a Button, so a click
	/// on a button does not also fire.
	/// </summary>
	bool WasJustADamnedButton()
	{
		EventSystem _system = EventSystem.current;
		if(!_system.IsPointerOverGameObject())
			return false;

		if(!_system.currentSelectedGameObject)
			return false;

		if(_system.currentSelectedGameObject.GetComponent<Button>() == null)
			return false;

		return true;
	}

	public void Reload()
	{
		// Emptying the magazine blocks Update from firing until Reloading refills it.
		currentCatridge = 0;
		// A reload already running is stopped, so only one advances the timer.
		if(reloading != null)
			StopCoroutine(reloading);
		reloading = StartCoroutine(Reloading());
	}

	/// <summary>
	/// Advances t by frame time until reloadTime and fills the bar as t / reloadTime. The magazine
	/// is refilled only at the end, so a reload stopped by Death or Reload leaves it empty.
	/// </summary>
	IEnumerator Reloading()
	{
		t = 0;
		playedSecondPart = false;
		PlaySound(SoundType.Reloading, reloadStart);
		while(t < reloadTime)
		{
			t += Time.deltaTime;
			GameUI.instance.reloadSlider2.fillAmount = t / reloadTime;

			// The closing clip plays once, when under 0.62 s remain and the Reloading source is
			// not playing.
			if(!isPlaying(SoundType.Reloading) && !playedSecondPart && reloadTime - t < 0.62f)
			{
				PlaySound(SoundType.Reloading, reloadEnd);
				playedSecondPart = true;
			}

			yield return new WaitForEndOfFrame();
		}
		currentCatridge = catridgeCopacity;
	}

	void RotateUpdate()
	{
		Vector3 _dir = Input.mousePosition;
		_dir.z = 0;
		Vector3 _scr = Camera.main.WorldToScreenPoint(transform.position);
		_dir.x -= _scr.x;
		_dir.y -= _scr.y;
		// Converts the mouse offset to degrees around z: straight up gives 90, straight left 180.
		float _a = Mathf.Atan2(_dir.y, _dir.x)*180/Mathf.PI;
		myTransform.rotation = Quaternion.Euler(new Vector3(0, 0, _a));
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Both bullet tags deal the same aliensDamage and destroy the bullet.
		if(other.tag == Tags.Bullet)
		{
			Damage(aliensDamage);
			Destroy(other.gameObject);
		}
		else if(other.tag == Tags.SniperBullet)
		{
			Damage(aliensDamage);
			Destroy(other.gameObject);
		}
	}

	void Death()
	{
		// Forces health to exactly 0 for the slider that Damage updates right after.
		health = 0;
		animator.SetTrigger("die");
		isDead = true;
		PlaySound(SoundType.Die);
		LevelManager.Instance.LoseGame();
		if(reloading != null)
			StopCoroutine(reloading);
	}

	public void Damage(int _damage)
	{
		if(!isDead)
		{
			// While armor is above 0 it takes the whole hit and any excess is dropped: armor 5 and
			// a hit of 20 give armor 0 with health unchanged.
			if(armor > 0)
			{
				armor -= _damage;
				if(armor <= 0)
				{
					armor = 0;
				}
				GameUI.instance.armorSlider.value = armor;
			}
			else
			{
				health -= _damage;
				if(health <= 0)
				{
					Death();
				}
				GameUI.instance.healthSlider.value = health;
			}
		}
	}
}
