/*
 * Hides its GameObject in the MENU state and shows it in every other state reported by
 * GameManager.OnStatusChange; a click runs the shared back-button action.
 */
using UnityEngine;


public class BackButtonGui : MonoBehaviour {
	
	
	
	void Awake(){
		// It stays subscribed until OnDestroy, so it still hears state changes while inactive.
		GameManager.OnStatusChange+=HandleOnStatusChange;
		_Activate();
	}

	void OnDestroy(){
		GameManager.OnStatusChange-=HandleOnStatusChange;
	}
	
	void HandleOnStatusChange (GameManager.GameStates state, GameManager.GameStates from)
	{
		switch (state) {
		case GameManager.GameStates.MENU:
			_Deactivate();
			break;
		default:
			_Activate();
			break;
		}
	}
	
	
	void Start () {
		
	}
	
	
	void Update () {
		
	}
	
	private void _Activate(){
		gameObject.SetActive(true);
	}
	
	private void _Deactivate(){
		gameObject.SetActive(false);
	}
	
	public void OnClickBack(){
		Utils.onNativeBackButton();
	}
}
