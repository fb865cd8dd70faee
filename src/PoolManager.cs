/*
 * Keeps one persistent pool of bullets and health bars. The instance property builds the manager
 * from a Resources prefab on first use, and Awake destroys any later copies. Bullets are reused by
 * type and flag; health bars are reused while inactive and dropped whenever a new level loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour {

	static PoolManager _instance;
	public static PoolManager instance
	{
		get
		{
			if(_instance == null)
			{
				GameObject _i = Instantiate(Resources.Load("Prefabs/PoolManager")) as GameObject;
				_instance = _i.GetComponent<PoolManager>();
				DontDestroyOnLoad(_i);
			}
			return _instance;
		}
	}

	public List<Bullet> bulletPrefabs = new List<Bullet>();
	public List<Bullet> bullets = new List<Bullet>();

	public GameObject BulletPrefab;
	public GameObject SniperBulletPrefab;

	public List<hpBar> hp_bars = new List<hpBar>();
	public GameObject hp_bar;

	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else if(this != _instance)
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// SniperBullet draws from the AliensBullet pool and gets only a different tag; every player
	/// bullet type is tagged as a plain bullet.
	/// </summary>
	public static Bullet getBullet(BulletType type)
	{
		Bullet b = null;

		switch (type) 
		{
		case BulletType.AliensBullet:
			b = getJustBullet(BulletType.AliensBullet);
			b.transform.tag = Tags.Bullet;
			break;

		case BulletType.SniperBullet:
			b = getJustBullet(BulletType.AliensBullet);
			b.transform.tag = Tags.SniperBullet;
			break;

		case BulletType.Player1Bullet:
		case BulletType.Player2Bullet:
		case BulletType.Player3Bullet:
		case BulletType.Player4Bullet:
		case BulletType.Player0Bullet:
			b = getJustBullet(type);
			b.transform.tag = Tags.Bullet;
			break;
		}
		return b;
	}

	static Bullet getJustBullet(BulletType type)
	{
		// Takes the first live, unused bullet of the type; if there is none, it creates an
		// inactive one from that type's prefab under the manager. Either way it is marked used
		// before it is returned.
		Bullet b = instance.bullets.Find(i => i != null && i.type == type && !i.isUsed);
		if(b == null)
		{
			Bullet Prefab = instance.bulletPrefabs.Find(i => i.type == type);

			GameObject _new = Instantiate(Prefab.gameObject) as GameObject;
			_new.transform.parent = instance.transform;
			_new.SetActive(false);

			b = _new.GetComponent<Bullet>();
			instance.bullets.Add(b);
		}
		b.isUsed = true;
		return b;
	}

	public static hpBar GetHpBar()
	{
		// A health bar is free when it is inactive. A new one is parented to the camera canvas
		// without keeping its world position, and each bar returned is reset to full and shown.
		hpBar h = instance.hp_bars.Find(i => i != null && !i.gameObject.activeInHierarchy);
		
		if(h == null)
		{
			GameObject _new = Instantiate(instance.hp_bar) as GameObject;
			_new.transform.SetParent(CanvasCamera.instance.rect, false);
			
			h = _new.GetComponent<hpBar>();
			instance.hp_bars.Add(h);
		}
		h.slider.value = 1;
		h.gameObject.SetActive(true);
		
		return h;
	}

	void OnLevelWasLoaded(int level)
	{
		// Destroys and clears every pooled bar, so no bar from an earlier level is handed out
		// again.
		foreach(hpBar h in hp_bars)
		{
			if(h != null)
				Destroy(h.gameObject);
		}
		hp_bars.Clear();
	}
}
