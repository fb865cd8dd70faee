// Stand-in for the TapForTap banner ad plug-in: no ads are fetched; each call that changes the banner
// writes one console line.
using UnityEngine;

namespace TapForTap.API
{
	public enum AdSize { Banner }
	public enum AdPosition { Bottom }

	public class TapForTap
	{
		public static void initialize(string apiKey)
		{
			Debug.Log("ad: initialized");
		}
	}

	public class Banner
	{
		AdPosition position;

		public static Banner create(AdSize size, AdPosition position)
		{
			Debug.Log("ad: banner shown at " + position);
			return new Banner { position = position };
		}

		public void show()
		{
			Debug.Log("ad: banner shown at " + position);
		}

		public void hide()
		{
			Debug.Log("ad: banner hidden");
		}
	}
}
