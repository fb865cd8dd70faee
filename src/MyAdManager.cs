/*
 * Keeps one persistent ad manager that creates a bottom banner and shows it only in the first
 * scene, level select and skills store.
 */
using UnityEngine;
using TapForTap.API;

public class MyAdManager : MonoBehaviour
{

	/// <summary>
	/// Creates a GameObject carrying this component on first access and keeps it across scene
	/// loads.
	/// </summary>
	public static MyAdManager instance
	{
		get{
			if(_instance==null)
			{
				GameObject go = new GameObject();
				_instance = go.AddComponent<MyAdManager>();			
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}
	private static MyAdManager _instance;

	private void Awake() { 	
		// The first instance is kept; any later one destroys its own GameObject.
		if(_instance==null)
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else if(this!=_instance)
		{
			Destroy(gameObject);
		}
	}

	private TapForTap.API.Banner banner;

	private void Start() {
		TapForTap.API.TapForTap.initialize("YOUR_TAPFORTAP_API_KEY");
		banner = Banner.create(AdSize.Banner, AdPosition.Bottom);	
	}

	void OnLevelWasLoaded(int level) {
		if(banner != null) {
			// Scene index 0 or either menu scene name shows the banner; every other scene hides
			// it.
			if((level == 0) || (Application.loadedLevelName == Scenes.SelectLevel) || (Application.loadedLevelName == Scenes.SkillsStore)) {
				banner.show();
			} else {
				banner.hide();
			}
		}
	}

}
