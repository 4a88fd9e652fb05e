using UnityEngine;
using System;

/// <summary>
/// The game's state machine. Every move goes through ChangeStatus, which raises OnStatusChange with
/// the new state and the one it left.
/// </summary>
public class GameManager : SceneSingleton<GameManager> {

	public enum GameStates { NONE, MENU, TEAM_SELECTION, OPTIONS, LEADERBOARD, STARTING, STARTED, ENDING, ENDED }

	public static event Action<GameStates, GameStates> OnStatusChange;

	public static GameStates Status { get; private set; }

	public static void ChangeStatus(GameStates state){
		GameStates from = Status;
		Status = state;
		if(OnStatusChange != null)
			OnStatusChange(state, from);
	}

	protected override void Awake(){
		base.Awake();
		OnStatusChange += _HandleOnStatusChange;
	}

	protected override void OnDestroy(){
		base.OnDestroy();
		OnStatusChange -= _HandleOnStatusChange;
	}

	/// <summary>
	/// Runs after every Awake of the scene, so that each listener hears the first move to MENU.
	/// </summary>
	void Start(){
		User._Init();
		Utils.InitNativeBackButton();
		ChangeStatus(GameStates.MENU);
	}

	private void _HandleOnStatusChange(GameStates state, GameStates from){
		if(state == GameStates.STARTED){
			FlurryEvents.Instance.jugglingTimeStart(User.Team.ToString(), User.Record);
		}else if(state == GameStates.ENDING){
			FlurryEvents.Instance.jugglingTimeStop(User.Bump, User.Record);
		}
	}

	public void Play(){
		FlurryEvents.Instance.play();
		ChangeStatus(GameStates.STARTING);
	}

	public void Menu(){
		ChangeStatus(GameStates.MENU);
	}

	public void EndGame(){
		ChangeStatus(GameStates.ENDED);
	}
}
