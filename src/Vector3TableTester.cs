/*
 * Draws two buttons: one adds a zero vector under a new GUID key, the other empties the table.
 */
using UnityEngine;

public class Vector3TableTester : MonoBehaviour {



	public StringVector3Table table;


	void OnGUI () {
		if (GUILayout.Button ("Add",GUILayout.Width(150))) {
			table.Dic.Add(System.Guid.NewGuid().ToString(),Vector3.zero);
		}

		if (GUILayout.Button ("Clear",GUILayout.Width(150))) {
			table.Dic.Clear();
		}

	}
}
