/*
 * Exposes the position of the last PlayerPlace to wake up through a static Position property.
 */
using UnityEngine;

public class PlayerPlace : MonoBehaviour {
	static PlayerPlace instance;

	public static Vector3 Position
	{
		get
		{
			return instance.transform.position;
		}
	}

	void Awake()
	{
		instance = this;
	}
}
