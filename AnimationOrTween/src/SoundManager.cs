using UnityEngine;
using System;

/// <summary>
/// Holds one effect clip for each soundFX and plays them at SFXVolume.
/// </summary>
public class SoundManager : SceneSingleton<SoundManager> {

	public float MusicVolume;
	public float SFXVolume;

	private AudioClip[] _effects;
	private AudioSource _source;

	protected override void Awake(){
		base.Awake();
		MusicVolume = User.GetMusicVolume(true);
		SFXVolume = User.GetSFXVolume(true);
		_source = gameObject.AddComponent<AudioSource>();
		// soundFX values run from 0 without gaps, so a value is its clip's index.
		string[] names = Enum.GetNames(typeof(soundFX));
		_effects = new AudioClip[names.Length];
		for(int i = 0; i < names.Length; i++){
			_effects[i] = AudioClip.Create(names[i], 1, 1, 44100, false);
		}
	}

	public static void playFX(soundFX fx){
		if(fx == soundFX.none)
			return;
		Instance._source.PlayOneShot(Instance._effects[(int)fx], Instance.SFXVolume);
	}
}
