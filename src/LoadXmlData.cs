/*
 * Loads one level's wave strings from an XML file in StreamingAssets, named after the scene mapped
 * to the given level type. GetLevel looks through every level element for a number child whose
 * text matches the requested number. It returns the text of that level's wave children in document
 * order, or an empty list if no level matches.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class LoadXmlData
{
	private static int level;
	private static LevelType leveltype;

	public static List<string> GetLevel(LevelType leveltype, int levelnumber)
	{
		List<string> waves = new List<string>();
		string number = levelnumber.ToString ();
		XmlDocument xmlDoc = new XmlDocument ();
		// A null resolver keeps external DTDs and entities from being fetched.
		xmlDoc.XmlResolver = null;
		string url = Application.streamingAssetsPath + "/" + ChooseLevel.scenes [leveltype] + ".xml";
		xmlDoc.Load (url);
		
		XmlNodeList levelList = xmlDoc.GetElementsByTagName ("level");
		
		XmlNodeList levelContent = null;
		
		foreach (XmlNode levelInfo in levelList) 
		{
			XmlNodeList children = levelInfo.ChildNodes;
			foreach (XmlNode element in children) 
			{
				// Break exits only the inner loop, so a later level with the same number replaces
				// an earlier match.
				if (element.Name == "number" && element.InnerText == number ) {
					levelContent = children;
					break;
				}
			}
		}
		
		if (levelContent != null) 
		{
			// wave content
			foreach (XmlNode element in levelContent) 
			{
				if (element.Name == "wave")
				waves.Add(element.InnerText);
			}
		}	
		return waves;
	}

	/// <summary>
	/// Method of loading the file on the device 
	/// </summary>
	static IEnumerator ReadFile(string filename)
	{
		WWW data = new WWW(Application.streamingAssetsPath + "/" + filename);
		yield return data;
		if (string.IsNullOrEmpty(data.error))
		{
		}
	}
}
