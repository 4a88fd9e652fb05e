/*
 * Moves between menu panels by sliding and fading them with NGUI tweens. Panels are registered by
 * alignment and order. A move looks up the target by those keys, picks a scroll direction from the
 * old and new alignments and orders, and places the new panel one view size off screen. It then
 * tweens both panels by one view size. Game state changes choose the target panel and the native
 * back-button action, and isMoving blocks new moves until the incoming tween calls back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

public class TransitionMenu : SceneSingleton<TransitionMenu> {
	
	public enum transition {scrollNone, scrollUp, scrollDown, scrollBackward, scrollForward};
	public enum align {bottom = -1, center = 0, top = 1}
	
	public TransitionMenuPanel PanelSplash;
	public TransitionMenuPanel GamePanel;
	public TransitionMenuPanel PanelEnded;
	public TransitionMenuPanel PanelNational;
	public TransitionMenuPanel PanelLeaderboard;
	public TransitionMenuPanel PanelOption;

	public event Action animationFinishedCallback;

	public List <Texture2D> backgrounds;
	public List <Texture2D> levelImages;
	public List <Texture2D> bossImages;
	
	/// <summary>
	/// Panels for each alignment, keyed by order. Two panels with the same order and alignment make
	/// Awake throw on Add.
	/// </summary>
	SortedDictionary <int,TransitionMenuPanel> top = new SortedDictionary <int,TransitionMenuPanel>();
	SortedDictionary <int,TransitionMenuPanel> center = new SortedDictionary <int,TransitionMenuPanel>();
	SortedDictionary <int,TransitionMenuPanel> bottom = new SortedDictionary <int,TransitionMenuPanel>();

	/// <summary>
	/// Static so that a target given to setScene before any instance exists is still there when
	/// Awake reads it.
	/// </summary>
	private static int futureScene = 0;
	private static TransitionMenu.align futureAlignment = TransitionMenu.align.center;
	private TransitionMenu.transition currentScroll;
	private TransitionMenuPanel currentPanel;
	private int currentScene;
	private TransitionMenu.align currentAlignment;

	private TransitionMenuPanel previousPanel;
	private int nextScene;
	private TransitionMenu.align nextAlignment;
	private bool isMoving;
	
	public float moveDuration = 0.5f;
	public float alphaDuration = 0.25f;
	public float alphaBackgroundDuration = 0.5f;

	public static UnityEngine.Color fullColor = new UnityEngine.Color(1f,1f,1f);
	public static UnityEngine.Color darkColor = new UnityEngine.Color(0.5f,0.5f,0.5f);
	private static int currentWorld = 0;

	/// <summary>
	/// Set when setScene runs without an instance. Awake then takes the future scene and Start
	/// shows it at full alpha without a fade.
	/// </summary>
	private static bool nextFromFuture = false;
	private static bool animateUnlockedLevel = false;
	private static int animateUnlockedWorld = -1;
	public static int CurrentWorld
	{
		get {
			return currentWorld;
		}
		set {
			currentWorld = value;
		}
	}
	public static bool AnimateUnlockedLevel{
		get {
			return animateUnlockedLevel;
		}
		set {
			animateUnlockedLevel = value;
		}
	}
	public static int AnimateUnlockedWorld {
		get {
			return animateUnlockedWorld;
		}
		set {
			animateUnlockedWorld = value;
		}
	}
	
	/// <summary>
	/// With an instance present, the switch happens at once without sliding: refresh hides the
	/// previous panel and shows the new one at the origin.
	/// </summary>
	public static void setScene (int order, TransitionMenu.align alignment){
		futureScene = order;
		futureAlignment = alignment;
		if (SceneSingleton<TransitionMenu>.IsInstanced()){
			SceneSingleton<TransitionMenu>.Instance.actualizePanel(true);
			SceneSingleton<TransitionMenu>.Instance.StartCoroutine(SceneSingleton<TransitionMenu>.Instance.refresh(true));
		} else {
			nextFromFuture = true;
		}
	}
	
	public static bool isNextFromFuture(){
		return nextFromFuture;
	}


	/// <summary>
	/// Calls made while a move is running are dropped, not queued, because isMoving is cleared only
	/// in onCurrentPanelAnimationFinished.
	/// </summary>
	public TransitionMenu moveTo (TransitionMenuPanel p){
		if (!isMoving){
			isMoving = true;
			nextScene = p.order;
			nextAlignment = p.alignment;
			if (SceneSingleton<TransitionMenu>.Instance != null){
				animate();
			}
		}
		return SceneSingleton<TransitionMenu>.Instance;
	}

	protected override void Awake(){
		base.Awake();
		
		GameManager.OnStatusChange += HandleOnStatusChange;
		
		//add panels to views to move
		center.Add(PanelSplash.order, PanelSplash);
		center.Add(GamePanel.order, GamePanel);
		center.Add(PanelEnded.order, PanelEnded);

		top.Add(PanelNational.order, PanelNational);

		center.Add(PanelLeaderboard.order, PanelLeaderboard);

		bottom.Add(PanelOption.order, PanelOption);

		Utils.AddNativeBackButtonOp(Application.Quit);

		// Defaults to the center panel with order 1, unless setScene ran earlier.
		nextScene = 1; nextAlignment = align.center;
		actualizePanel(nextFromFuture);
	}

	protected override void OnDestroy(){
		base.OnDestroy();
		GameManager.OnStatusChange -= HandleOnStatusChange;
	}

	
	/// <summary>
	/// Each state first sets what the native back button does, then starts the move. STARTED and
	/// ENDING discard the back button.
	/// </summary>
	private void HandleOnStatusChange(GameManager.GameStates state, GameManager.GameStates from){

		switch(state){
		
		case GameManager.GameStates.STARTING:
			Utils.AddNativeBackButtonOp(GameManager.Instance.Menu);
			moveTo(GamePanel);
			break;
		case GameManager.GameStates.MENU:
			Utils.AddNativeBackButtonOp(Application.Quit);
			// Coming from NONE, the MENU state does not slide.
			if(from != GameManager.GameStates.NONE)
				moveTo(PanelSplash);
			break;
		case GameManager.GameStates.ENDED:
			System.Action onAnimationFinished = delegate
			{
				if(GameManager.Status == GameManager.GameStates.ENDED){
					Utils.AddNativeBackButtonOp(GameManager.Instance.Menu);
				}
			};
			// Removing first keeps a single subscription across repeated ENDED states, since
			// delegates for the same method and target compare equal. The handler stays
			// subscribed, so it runs after later transitions too and acts only while the status is
			// still ENDED.
			animationFinishedCallback -= onAnimationFinished;
			animationFinishedCallback += onAnimationFinished;
			moveTo(PanelEnded);
			break;
		
		case GameManager.GameStates.STARTED:
		case GameManager.GameStates.ENDING:
			Utils.DiscardNativeBackButton();
			break;
		case GameManager.GameStates.TEAM_SELECTION:
			if( from == GameManager.GameStates.OPTIONS ){
				Utils.AddNativeBackButtonOp(GameManager.Instance.Menu);
			}else{
				Utils.AddNativeBackButtonOp(GameManager.Instance.Menu);
			}
			
			moveTo(PanelNational);
			break;
		
		case GameManager.GameStates.LEADERBOARD:
			if( from == GameManager.GameStates.MENU){
				Utils.AddNativeBackButtonOp(GameManager.Instance.Menu);
			}else{
				Utils.AddNativeBackButtonOp(GameManager.Instance.EndGame);
			}
			moveTo(PanelLeaderboard);
			break;
		
		case GameManager.GameStates.OPTIONS:
			Utils.AddNativeBackButtonOp(GameManager.Instance.Menu);
			moveTo(PanelOption);
			break;
		}
	}

	void Start () {
		
		PanelSplash.gameObject.SetActive(false);
		GamePanel.gameObject.SetActive(false);

		// refresh activates whichever panel Awake chose.
		StartCoroutine(refresh(nextFromFuture));
	}

	void Update () {

	}
	
	/// <summary>
	/// Moves currentPanel into previousPanel, then reads the dictionary matching the alignment; for
	/// example, order 2 with top reads top[2].
	/// </summary>
	private void actualizePanel(bool fromFuture = false){
		if (fromFuture){
			currentScene = futureScene;
			currentAlignment = futureAlignment;
		} else {
			currentScene = nextScene;
			currentAlignment = nextAlignment;
		}
		previousPanel = currentPanel;
		switch (currentAlignment){
			case align.center:
				currentPanel = center[currentScene];
				break;
			case align.top:
				currentPanel = top[currentScene];
				break;
			case align.bottom:
				currentPanel = bottom[currentScene];
				break;
		}
	}
	
	/// <summary>
	/// Switch without sliding. With fromFuture the panel appears at full alpha at once. Otherwise
	/// it waits 0.25 s and then fades from 0 to 1 over twice alphaDuration, which is 0.5 s with the
	/// defaults.
	/// </summary>
	public IEnumerator refresh (bool fromFuture = false){
		
		if (previousPanel != null) { 
			previousPanel.gameObject.SetActive(false); 
		}

		setCurrentPanelPosition(0f, 0f, 0f);

		currentPanel.gameObject.SetActive(true);

		if (fromFuture){
			currentPanel.GetComponent<UIPanel>().alpha = 1f;
			setBackgroundHalfColor();
			yield return new WaitForSeconds(0f);
		} else {
			yield return new WaitForSeconds(0.25f);
			currentPanel.GetComponent<UIPanel>().alpha = 0f;
			TweenAlpha tweenAlpha = TweenAlpha.Begin(currentPanel.gameObject, alphaDuration*2, 1f);
				tweenAlpha.eventReceiver = base.gameObject;
				tweenAlpha.callWhenFinished = "destroyExternalLogo";
		}
	}
	
	private void setBackgroundHalfColor () {
		
	}
	
	public void animate (bool fromFuture = false){
		
		actualizePanel(fromFuture);
		
		initAnimation();
		runAnimation();
	}

	/// <summary>
	/// With the same alignment, an equal or higher order scrolls forward. Center scrolls up to top
	/// and down to bottom. Top scrolls down to anything else, and bottom scrolls up to anything
	/// else.
	/// </summary>
	private void initAnimation (){
		initBackgroundAnimation();
		
		if (previousPanel.alignment == align.center){
			if (currentPanel.alignment == align.center){
				if (previousPanel.order <= currentPanel.order){
					currentScroll = transition.scrollForward;
				} else {
					currentScroll = transition.scrollBackward;
				}
			} else if (currentPanel.alignment == align.top){
				currentScroll = transition.scrollUp;
			} else if (currentPanel.alignment == align.bottom){
				currentScroll = transition.scrollDown;
			}
		} else if (previousPanel.alignment == align.top){
			if (currentPanel.alignment == align.center){
				currentScroll = transition.scrollDown;
			} else if (currentPanel.alignment == align.top){
				if (previousPanel.order <= currentPanel.order){
					currentScroll = transition.scrollForward;
				} else {
					currentScroll = transition.scrollBackward;
				}
			} else if (currentPanel.alignment == align.bottom){
				currentScroll = transition.scrollDown;
			}
		} else if (previousPanel.alignment == align.bottom){
			if (currentPanel.alignment == align.center){
				currentScroll = transition.scrollUp;
			} else if (currentPanel.alignment == align.top){
				currentScroll = transition.scrollUp;
			} else if (currentPanel.alignment == align.bottom){
				if (previousPanel.order <= currentPanel.order){
					currentScroll = transition.scrollForward;
				} else {
					currentScroll = transition.scrollBackward;
				}
			}
		}
		currentPanel.gameObject.SetActive(true);

		setPreviousPanelPosition(0f, 0f, 0f);

		
		// The incoming panel starts one view size away on the side it enters from; for example,
		// forward with a 720-wide view starts it at x 720 and runAnimation brings it to 0.
		Vector2 cps = currentPanel.GetComponent<UIPanel>().GetViewSize();
		switch (currentScroll){
			case transition.scrollBackward:
				setCurrentPanelPosition(-cps.x, 0f, 0f);
				break;
			case transition.scrollForward:
				setCurrentPanelPosition(cps.x, 0f, 0f);
				break;
			case transition.scrollUp:
				setCurrentPanelPosition(0f, cps.y, 0f);
				break;
			case transition.scrollDown:
				setCurrentPanelPosition(0f, -cps.y, 0f);
				break;
		}
	}
	
	private void initBackgroundAnimation () {}
	
	private void runAnimation (){
		runBackgroundAnimation();
		

		// Both panels shift by their own view size in the same direction, so the new panel ends at
		// the origin and the old one, reset to the origin in initAnimation, leaves the view.
		Vector3 pps = previousPanel.GetComponent<UIPanel>().GetViewSize();
		Vector3 cps = currentPanel.GetComponent<UIPanel>().GetViewSize();
		
		Vector3 ppp = previousPanel.gameObject.transform.localPosition; //previous panel position
		Vector3 cpp = currentPanel.gameObject.transform.localPosition; //current panel position
		switch (currentScroll){
			case transition.scrollForward:
				tweenPositionPreviousPanel(ppp.x - pps.x, ppp.y, ppp.z);
				tweenPositionCurrentPanel(cpp.x - cps.x, cpp.y, cpp.z);
				break;
			case transition.scrollBackward:
				tweenPositionPreviousPanel(ppp.x + pps.x, ppp.y, ppp.z);
				tweenPositionCurrentPanel(cpp.x + cps.x, cpp.y, cpp.z);
				break;
			case transition.scrollUp:
				tweenPositionPreviousPanel(ppp.x, ppp.y - pps.y, ppp.z);
				tweenPositionCurrentPanel(cpp.x, cpp.y - cps.y, cpp.z);
				break;
			case transition.scrollDown:
				tweenPositionPreviousPanel(ppp.x, ppp.y + pps.y, ppp.z);
				tweenPositionCurrentPanel(cpp.x, cpp.y + cps.y, cpp.z);
				break;
		}

	}
	
	private void runBackgroundAnimation () {}
	
	private void setCurrentPanelPosition (float x, float y, float z){
		currentPanel.transform.localPosition = new Vector3(x, y, z);
	}

	private void setPreviousPanelPosition (float x, float y, float z){
		previousPanel.transform.localPosition = new Vector3(x, y, z);
	}
	private void tweenPositionPreviousPanel (float x, float y, float z){
		
		previousPanel.GetComponent<UIPanel>().alpha = 1f;

		// The fade takes alphaDuration and the slide takes moveDuration, so with the defaults the
		// panel is invisible after 0.25 s of a 0.5 s move.
		TweenAlpha.Begin(previousPanel.gameObject, alphaDuration, 0f);

		TweenPosition tp = TweenPosition.Begin(previousPanel.gameObject, moveDuration,  new Vector3 (x, y, z));
		tp.eventReceiver = base.gameObject;
		tp.callWhenFinished = "onPreviousPanelAnimationFinished";
		tp.animationCurve = TweenAnimations.rebound; 
		
	}
	
	void tweenPositionCurrentPanel (float x, float y, float z){
		currentPanel.GetComponent<UIPanel>().alpha = 0f;
		
		TweenAlpha.Begin(currentPanel.gameObject, alphaDuration, 1f);
		
		TweenPosition tp = TweenPosition.Begin(currentPanel.gameObject, moveDuration, new Vector3 (x, y, z));
		tp.eventReceiver = base.gameObject;
		tp.callWhenFinished = "onCurrentPanelAnimationFinished";
		tp.animationCurve = TweenAnimations.rebound; 
	}
	
	/// <summary>
	/// NGUI calls this by the name given in callWhenFinished.
	/// </summary>
	private void onPreviousPanelAnimationFinished () {
		previousPanel.gameObject.SetActive(false);
	}
		
	/// <summary>
	/// Only the incoming tween ends a move. isMoving is cleared before the callback runs, so
	/// handlers can start another move.
	/// </summary>
	private void onCurrentPanelAnimationFinished () {
		isMoving = false;
		if(animationFinishedCallback!=null){
			animationFinishedCallback();
		}
	}
	
	public TransitionMenuPanel getCurrentPanel (){
		return currentPanel;
	}
	
	public TransitionMenuPanel getPreviousPanel (){
		return previousPanel;
	}
	
	private Texture2D getCurrentBackgroundTexture () {

		// Every other panel uses the first background, so backgrounds needs at least one entry.
		if (currentPanel == GamePanel || currentPanel == PanelEnded)
			return null;

		return backgrounds[0];
	}
	

}
