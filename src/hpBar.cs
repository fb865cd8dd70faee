using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enemy health bar on the canvas; it keeps itself over the transform it follows.
/// </summary>
public class hpBar : MonoBehaviour
{
	public Slider slider;
	[HideInInspector]
	public Transform FollowTransform;

	void Update()
	{
		if (FollowTransform != null)
		{
			// Anchored positions count from the canvas centre, as CanvasCamera.MoveStartButton does.
			Vector2 screen = RectTransformUtility.WorldToScreenPoint(Camera.main, FollowTransform.position + Vector3.up);
			((RectTransform)transform).anchoredPosition = screen - (CanvasCamera.instance.rect.sizeDelta / 2);
		}
	}

	public void SetValue(float value)
	{
		slider.value = value;
	}
}
