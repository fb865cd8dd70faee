/*
 * Lets subclasses play, one-shot or query sounds by SoundType; a type with no entry in sounds is
 * silently skipped, and isPlaying returns false for it.
 */
using UnityEngine;

public class AlienBase : MonoBehaviour {
	
	[Header("Base")]
	public SoundEnumDict sounds;

	protected void PlaySound(SoundType type){
		AudioSource source = null;
		if (sounds.Dic.TryGetValue(type, out source)) {
			source.Play();
		}
	}
	protected void PlaySound(SoundType type, AudioClip clip)
	{
		AudioSource source = null;
		if (sounds.Dic.TryGetValue(type, out source)){
			source.PlayOneShot(clip);
		}
	}
	protected bool isPlaying(SoundType type){
		AudioSource source = null;
		if (sounds.Dic.TryGetValue(type, out source)) {
			return source.isPlaying;
		}
		return false;
	}
}
