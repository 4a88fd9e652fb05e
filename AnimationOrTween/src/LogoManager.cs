using UnityEngine;

public class LogoManager : MonoBehaviour
{
	public LogoManager()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	/// <summary>
	/// Only plays the whistle effect; no other action.
	/// </summary>
	public void OnClickLogo(){
		SoundManager.playFX(soundFX.whistle);
	}
	
}
