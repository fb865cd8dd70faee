// Stand-in for the plug-in's preview base class of WP8NativePreviewBackButton: a plain behaviour.
using UnityEngine;

public class WPNFeaturePreview : MonoBehaviour
{
}
