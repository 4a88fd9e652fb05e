using UnityEngine;

/// <summary>
/// One row of the leaderboards: rank, team name, score and flag; odd ranks show the alternate
/// background.
/// </summary>
public class RankItem : FinderBaseClass {

	private MLeaderBoardWCJ _lead;
	private string _rank;
	private bool _odd;

	public RankItem Init(MLeaderBoardWCJ lead, string rank, bool odd){
		_lead = lead;
		_rank = rank;
		_odd = odd;
		return this;
	}

	void Start(){
		_Configure();
	}

	public void _Configure(){
		getLabel("Rank").text = _rank;
		getLabel("Name").text = User.NationsNames[(int)_lead.Team];
		getLabel("Score").text = _lead.Score.ToString();
		getSprite("Flag").spriteName = ((int)_lead.Team)+"_flag";
		getGO("Background").SetActive(_odd);
	}
}
