// Stand-in for the plug-in's ScriptableDictionary: a dictionary kept as two serialisable lists, keys and
// values, so the inspector and Instantiate can hold it.
using System;
using System.Collections.Generic;

[Serializable]
public class ScriptableDictionary<TKey, TValue>
{
	public List<TKey> keys = new List<TKey>();
	public List<TValue> values = new List<TValue>();

	private Dictionary<TKey, TValue> dic;

	/// <summary>Built from the lists on first use.</summary>
	public Dictionary<TKey, TValue> Dic
	{
		get
		{
			if (dic == null)
			{
				dic = new Dictionary<TKey, TValue>();
				for (int i = 0; i < keys.Count && i < values.Count; i++)
					dic[keys[i]] = values[i];
			}
			return dic;
		}
	}
}
