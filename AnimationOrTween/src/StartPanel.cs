/*
 * Switches the tap-to-start prompt and the game-over view as the game state changes, and shows the
 * stored record and the team flag whenever the panel is enabled. Each frame it reads User.Bump.
 * Only when that value changes does it rewrite the counter and move the PivotAdv block down by the
 * ad height plus a margin.
 */
using UnityEngine;

public class StartPanel : FinderBaseClass {

	public const int DEFAULT_HEIGHT_ADV = 100;
	
	private UIWidget _tapToStart;
	private UIWidget _activeArea;
	private GameObject _gameOver;
	private UILabel _counter;
	private UILabel _record;
	private UISprite _flag;
	private UIWidget _pivotAdv;

	/// <summary>
	/// Starts at -1 so the first Update always writes the counter and places the block.
	/// </summary>
	private int lastC = -1;

	void Awake(){
		_tapToStart = getWidget("TapToStart");
		_counter = getLabel("PivotAdv/Counter/num");
		_record = getLabel("PivotAdv/Record/num");
		_flag = getSprite("PivotAdv/National");
		_pivotAdv = getWidget("PivotAdv");
		_gameOver = getGO("GameOver");
		
		GameManager.OnStatusChange += HandleOnStatusChange;
	}

	void OnDestroy(){
		GameManager.OnStatusChange -= HandleOnStatusChange;
	}

	void OnEnable () {
		_record.text = User.Record.ToString();
		_flag.spriteName = ((int)User.Team)+"_flag";
	}

	private void HandleOnStatusChange(GameManager.GameStates state, GameManager.GameStates from){
		if(state == GameManager.GameStates.STARTING ){
			_Restart();
		}else if(state == GameManager.GameStates.STARTED){
			SoundManager.playFX(soundFX.whistle);
			_tapToStart.gameObject.SetActive(false);
			_gameOver.SetActive(false);
		}else if(state == GameManager.GameStates.ENDING ){
			_tapToStart.gameObject.SetActive(false);
			_gameOver.SetActive(true);
		}else if(state == GameManager.GameStates.ENDED ){
		}
	}
	
	void Start () {
	
	}

	void Update () {
		int val = User.Bump;
		if(lastC != val){
			lastC = val;
			_counter.text = lastC.ToString();
			
			// Uses the height AdvManager reports, or 100 px when it reports -1, plus 30 dp
			// converted to pixels; for example, 50 px plus the margin moves the block down 50 px
			// plus that margin.
			int advHeight = ((AdvManager.advHeightPx == -1)?DEFAULT_HEIGHT_ADV:AdvManager.advHeightPx) + DisplayMetricsUtils.DpToPixel(30);
			
			// Converts the screen-pixel height into this transform's NGUI units before using it as
			// the downward offset.
			Vector2 height = NGUIMath.ScreenToPixels(new Vector2(0, advHeight), transform);
			_pivotAdv.transform.localPosition = Vector3.down * height.y;
		}
	}
	
	private void _Restart(){
		_tapToStart.gameObject.SetActive(true);
		_gameOver.SetActive(false);
	}
}
