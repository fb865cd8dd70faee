/*
 * Closes ScriptableDictionary over fixed key and value types, so each pairing exists as a named
 * Serializable class that fields can use; Vector3TableTester uses StringVector3Table.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

#region basicStringPairs:

	[Serializable]
	public class StringVector3Table : ScriptableDictionary<string, Vector3>
	{
	}

	[Serializable]
	public class StringPairTable : ScriptableDictionary<string, string>
	{
	}
	
	[Serializable]
	public class StringObjectTable : ScriptableDictionary<string, Object>
	{
	}
	
	[Serializable]
	public class StringGameObjectTable : ScriptableDictionary<string, GameObject>
	{
	}
	
	/// <summary>
	/// Here Object is UnityEngine.Object, through the alias above.
	/// </summary>
	[Serializable]
	public class ObjectPairTable : ScriptableDictionary<Object, Object>
	{
	}

#endregion
