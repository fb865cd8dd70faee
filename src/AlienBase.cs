using UnityEngine;

public class AlienBase : MonoBehaviour {
	
	[Header("Base")]
	public SoundEnumDict sounds;

	/// <summary>
	/// A type with no AudioSource mapped is skipped silently; isPlaying reports false for it.
	/// </summary>
	protected void PlaySound(SoundType type){
		AudioSource Tmp_audioSorce = null;
		if (sounds.Dic.TryGetValue(type, out Tmp_audioSorce)) {
			Tmp_audioSorce.Play();
		}
	}
	protected void PlaySound(SoundType type, AudioClip clip)
	{
		AudioSource Tmp_audioSorce = null;
		if (sounds.Dic.TryGetValue(type, out Tmp_audioSorce)){
			// PlayOneShot lets the clip overlap whatever that source is already playing.
			Tmp_audioSorce.PlayOneShot(clip);
		}
	}
	protected bool isPlaying(SoundType type){
		AudioSource Tmp_audioSorce = null;
		if (sounds.Dic.TryGetValue(type, out Tmp_audioSorce)) {
			return Tmp_audioSorce.isPlaying;
		}
		return false;
	}
}
