using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A point of the path; a point with no next points is its end, and one with several is a fork.
/// </summary>
public class WayPoint : MonoBehaviour
{
	public List<WayPointLink> nextpoints = new List<WayPointLink>();

	public Vector3 position
	{
		get { return transform.position; }
	}
}

[System.Serializable]
public class WayPointLink
{
	public WayPoint WayPoint;
}
