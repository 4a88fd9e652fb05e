using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// In-game mini leaderboard that shows up to five teams around the player's team and polls the
/// server every pollTiming seconds.
/// </summary>
public class RealtimeChart : FinderBaseClass {

	private float pollTiming = 3f;

	private float lastTimeUpdate;

	private bool isRequesting;

	private int LastTeamScore;

	//team score calculated in last poll/response to take as a reference
	//so we sum the User.Score to the last polled team time to show in the RT chart.
	private int ServerTeamScore;

	//Y cord's for the 5 elements on the realtime leaderboard
	private Vector3[] yArray = new Vector3[]{
		new Vector3(0, 70, 0),
		new Vector3(0, 35, 0),
		new Vector3(0, 0, 0),
		new Vector3(0, -35, 0),
		new Vector3(0, -70, 0)
	};
	//X cord for the user to fly while recycling
	private Vector3 hiddenX = new Vector3(3000, 0, 0);

	private UIGrid _grid;
	
	// chart feteched from the server.
	// grab from this var the info.
	private List<MLeaderBoardWCJ> leads = new List<MLeaderBoardWCJ>();


	void Start(){
		BallManagerMove.OnBallKicked += RefreshRealtimeLeaderboard;
		GameManager.OnStatusChange += OnStatusChange;

	}

	void OnDestroy(){
		BallManagerMove.OnBallKicked -= RefreshRealtimeLeaderboard;
		GameManager.OnStatusChange -= OnStatusChange;
	}

	private void OnStatusChange(GameManager.GameStates state, GameManager.GameStates prevstate){
		
		if(state ==  GameManager.GameStates.ENDING )
		{	
			// Adds the finished round's score into the cached server total, so the next round's
			// live sum starts from it.
			ServerTeamScore += User.Score;
		} 
		else if (state == GameManager.GameStates.STARTING )
		{
			leads.Clear ();

			int i = 0 ;
			foreach (Transform t in transform) {
				// Moves the existing rows off screen at 3000 on x; this assumes there are no more
				// than five children, one for each yArray slot.
				t.localPosition = hiddenX + yArray[i];
				i++;
			}
		}

	}


	void OnEnable(){
		lastTimeUpdate = 0;
		
		isRequesting = false;


		_grid = GetComponent<UIGrid>();
	}

	void LateUpdate () {
		if(isRequesting)
			return;
		
			
		// lastTimeUpdate is 0 right after OnEnable, which forces an immediate poll.
		if(lastTimeUpdate==0 || Time.time-lastTimeUpdate>pollTiming){
			lastTimeUpdate = Time.time;
			http.TestConnection(delegate(bool isonline) {
				// The connection check completes later, so the panel may have been hidden in the
				// meantime.
				if(isonline && gameObject.activeInHierarchy)
					requestChart();
			});
		}
	}
	
	private void requestChart(){
		
		if(GameManager.Status == GameManager.GameStates.STARTED){
			isRequesting = true;
			Server.GetLeaderboard(delegate(List<MLeaderBoardWCJ> chart) {
				isRequesting = false;

				leads = chart;

				int local = 0;
				//find the team locally
				while(leads[local].Team != User.Team){ local++; }

				ServerTeamScore = leads[local].Score;
				// Seeds the high-water mark so that refreshes only redraw when the live score
				// reaches or passes it.
				LastTeamScore = ServerTeamScore + User.Score;
			},delegate(WWW www, ResponsePackage response) {
				isRequesting = false;
			});
		}
	}

	public void RefreshRealtimeLeaderboard(){
		if(leads.Count == 0){
			return;
		}

		//Search current user team
		int i=0;
		while(leads[i].Team != User.Team){ i++; }

		// The displayed team score is the server score plus the local session score.
		leads[i].Score = ServerTeamScore + User.Score;
		
		if(GameManager.Status != GameManager.GameStates.STARTED){
			return;
		}

		// Skips the redraw when the score has not reached the last one shown.
		if(LastTeamScore>leads[i].Score){
			return;
		}

		LastTeamScore = leads[i].Score;
				
		//order by score
		leads.Sort(delegate(MLeaderBoardWCJ a, MLeaderBoardWCJ b) {
			return b.Score.CompareTo(a.Score);
		});

		//Search current user team
		i=0;
		while(leads[i].Team != User.Team){ i++; }
		
		int iteratorTransform = 0;
		// Window of two teams above and two below the player's team, clipped at the list ends,
		// which fills at most the five yArray slots.
		for (int i2 = i-2; i2 < i+3; i2++) {
			if(i2<=-1 || i2 >= leads.Count){
				continue;
			}
			
			Transform item = transform.Find ("rank"+iteratorTransform);
			if(item == null){
				GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/MiniRankItemList"));
				go.name += i2;
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = yArray[iteratorTransform];
				go.name = "rank"+iteratorTransform;
				// Rank is the 1-based position; odd ranks get the alternate style flag.
				go.GetComponent<RankItem>().Init (leads[i2], (i2+1).ToString(), !((i2+1)%2 == 0))._Configure();
			}else{
				item.localPosition = yArray[iteratorTransform];
				item.GetComponent<RankItem>().Init (leads[i2], (i2+1).ToString(), !((i2+1)%2 == 0))._Configure();
			}
			iteratorTransform++;
		}


	}
}
