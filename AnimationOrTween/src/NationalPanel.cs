/*
 * Fills a centring grid with 32 flag items cloned from a template each time the panel is enabled.
 * The flag the grid settles on, or a clicked flag, becomes User.Team. Item names carry the team
 * index, so "National_5" selects team 5. The static _initializing flag mutes selection while the
 * code itself centres the grid: OnEnable sets it, and it is cleared after the menu transition
 * finishes and the grid has been centred on the current team.
 */
using UnityEngine;
using System;




public class NationalPanel : FinderBaseClass {
	
	private UIGrid _grid;
	private GameObject _template;

	private static bool _initializing = false;

	void Awake(){
		_grid = getGO("Scroll/Grid").GetComponent<UIGrid>();
		_template = Resources.Load<GameObject>("Prefabs/ItemTemplate");
		_grid.GetComponent<UICenterOnChild>().onFinished = OnFinishCenter;
	}

	void HandleanimationFinishedCallback (){

		if(SceneSingleton<TransitionMenu>.Instance.getCurrentPanel()==SceneSingleton<TransitionMenu>.Instance.PanelNational){
			// A player without a team takes the centred flag, as a round needs a team; for any other
			// player this centring is no pick.
			_initializing = User.Team!=User.Teams.NONE;

			int nation = User.Team==User.Teams.NONE? 0 : (int)User.Team;
			_grid.GetComponent<UICenterOnChild>().CenterOn(_grid.transform.Find("National_"+nation));
			_initializing = false;
		}
	}

	void OnEnable () {
		SceneSingleton<TransitionMenu>.Instance.animationFinishedCallback += HandleanimationFinishedCallback;
		_initializing = true;
		// Indices 0 to 31 have to match User.NationsNames and the "<index>_flag" sprite names.
		for(int i = 0; i<32; i++){
			
			GameObject go = (GameObject)Instantiate(_template);
			go.transform.parent = _grid.transform;
			go.transform.localScale = Vector3.one;
			go.name = "National_"+i;
			go.GetComponentInChildren<UISprite>().spriteName = i+"_flag";
			go.GetComponentInChildren<UILabel>().text = User.NationsNames[i];

			go.SetActive(true);
		}
		
		_grid.Reposition();

	}
	
	void Start () {
		_grid.GetComponent<UICenterOnChild>().CenterOn(_grid.transform.Find("National_"+(User.Team==User.Teams.NONE? 0 : (int)User.Team)));
	}

	void Update () {
	
	}
	void OnDisable(){
		if(!SceneSingleton<TransitionMenu>.IsInstanced()){
			return;
		}
		SceneSingleton<TransitionMenu>.Instance.animationFinishedCallback -= HandleanimationFinishedCallback;
		// Children are destroyed 0.01 seconds later by a coroutine rather than inside OnDisable,
		// so each enable builds a fresh set.
		Utils.CallDelayCoroutine(delegate {
			_CleanShirts();
		}, 0.01f, null);
	}
	private void _CleanShirts(){
		Utils.DestroyImmediateAllChildren(_grid.transform);
	}

	public void OnClickNational(GameObject item){
		_SelectNationByItem(item.name);
	}
	private void OnFinishCenter(){
		if(_initializing)
			return;
		
		SoundManager.playFX(soundFX.btn_default);
		
		_SelectNationByItem(_grid.GetComponent<UICenterOnChild>().centeredObject.name);
	}
	private void _SelectNationByItem(string name){
		// The enum value is the number after the underscore in the name given in OnEnable.
		User.Team = (User.Teams)Convert.ToInt32(name.Split('_')[1]);
		FlurryEvents.Instance.changeTeam(User.Team.ToString());
	}

	public void OnPlayBtn(){
		
		GameManager.Instance.Play();
	}
}
