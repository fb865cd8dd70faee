using UnityEngine;

/// <summary>
/// The robots' path in a level: every point, and the first one they walk to from the spawn gate.
/// </summary>
public class Waypoints : MonoBehaviour
{
	public static Waypoints Instance;
	public static bool ready;

	public Transform[] waypoints;
	public WayPoint firstWayPoint;

	void Awake()
	{
		Instance = this;
		ready = true;
	}

	void OnDestroy()
	{
		ready = false;
	}
}
