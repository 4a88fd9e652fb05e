/*
 * Shows a waiting indicator whenever the panel is enabled. Once TransitionMenu reports a finished
 * animation while this panel is current, it requests the leaderboard from Server and builds one
 * RankItemList row per entry in the grid. Disabling the panel removes all rows, so each visit
 * rebuilds the list from scratch.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardPanel : FinderBaseClass {

	UIGrid _grid;
	GameObject _wait;
	
	void Awake(){
		_grid = getGO("Scroll/Grid").GetComponent<UIGrid>();
		_wait = getGO("Wait");

		SceneSingleton<TransitionMenu>.Instance.animationFinishedCallback += HandleanimationFinishedCallback;
	}

	void HandleanimationFinishedCallback ()
	{
		if(SceneSingleton<TransitionMenu>.Instance.getCurrentPanel() == SceneSingleton<TransitionMenu>.Instance.PanelLeaderboard)
		{
			Server.GetLeaderboard(delegate(List<MLeaderBoardWCJ> leads) {
				// The player may have left before the reply; OnDisable has then emptied the grid.
				if(!gameObject.activeInHierarchy)
					return;
				_CreateLeaderbord(leads);
				_wait.SetActive(false);
			});

		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(_wait.activeSelf)
		{
			
		}
	}
	
	void OnEnable()
	{
		_wait.SetActive(true);
	}
	
	
	void _CreateLeaderbord(List<MLeaderBoardWCJ> leads)
	{
		for (var i = 0; i < leads.Count; i++) {
			GameObject aux = Instantiate(Resources.Load<GameObject>("Prefabs/RankItemList")) as GameObject;
			aux.name = aux.name + i;
			aux.transform.parent = _grid.transform;
			aux.transform.localScale = Vector3.one;
			aux.transform.localPosition = Vector3.zero;
			// Ranks are 1-based, and the flag is true on odd ranks (1, 3, 5 …) and false on even
			// ones.
			aux.GetComponent<RankItem>().Init(leads[i],(i+1).ToString(),(i+1)%2 != 0);
		}
		_grid.Reposition();
	}
	
	void OnDisable()
	{
		Utils.DestroyImmediateAllChildren(_grid.transform);
	}
	
}
