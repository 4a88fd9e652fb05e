/*
 * Shows or hides the shared menu frame and its light on each GameManager state change. MENU and
 * TEAM_SELECTION show both banners, OPTIONS and LEADERBOARD show only the top one, and every other
 * state hides everything. While the frame is shown, the UI camera clears to a solid colour; while
 * it is hidden, the camera clears nothing.
 */
using UnityEngine;

public class FixedMenu : FinderBaseClass {
	
	UITexture _topBanner;
	UITexture _bottomBanner;
	
	Camera _cameraUI;
	
	public GameObject menuLight;
	
	void Awake()
	{
		_topBanner = getTexture("Top");
		_bottomBanner = getTexture("Bottom");
		
		_cameraUI = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		
		GameManager.OnStatusChange+=HandleOnStatusChange;
	}

	void OnDestroy(){
		GameManager.OnStatusChange-=HandleOnStatusChange;
	}
	
	void HandleOnStatusChange (GameManager.GameStates state, GameManager.GameStates from)
	{
		// Activated up front so the listed states only need to set the banners; the default branch
		// turns everything off again.
		_Activate();
		switch (state) {
		case GameManager.GameStates.MENU:
		case GameManager.GameStates.TEAM_SELECTION:
			_topBanner.gameObject.SetActive(true);
			_bottomBanner.gameObject.SetActive(true);
			break;
		case GameManager.GameStates.OPTIONS:
		case GameManager.GameStates.LEADERBOARD:
			_topBanner.gameObject.SetActive(true);
			_bottomBanner.gameObject.SetActive(false);
			break;
		default:
			_Deactivate();
			break;
		}
	}
	
	// Use this for initialization
	void Start () {
		_topBanner.gameObject.SetActive(true);
		_bottomBanner.gameObject.SetActive(true);
	}
	
	
	// Update is called once per frame
	void Update () {
	}
	
	private void _Deactivate(){
		_cameraUI.clearFlags = CameraClearFlags.Nothing;
		gameObject.SetActive(false);
		menuLight.SetActive(false);
	}
	
	private void _Activate(){
		_cameraUI.clearFlags = CameraClearFlags.SolidColor;
		gameObject.SetActive(true);
		menuLight.SetActive(true);
	}
	
}
