/*
 * Bounces the Ball sprite while the panel is shown. On enable it drops to y -10 in 0.15 s, then
 * tween callbacks called by name alternate between rising to 10 and dropping to -15, 0.3 s each.
 * The bouncing stops once the panel is inactive.
 */
using UnityEngine;

public class WaitPanel : FinderBaseClass {

	private UISprite _ball;
	private TweenPosition tp;
	
	void Awake(){
		_ball = getSprite("Ball");
	}

	void OnEnable () {
		_ball.transform.localPosition = Vector3.zero;
		_ball.gameObject.SetActive(true);

		tp = TweenPosition.Begin(_ball.gameObject, 0.15f, Vector3.down*10);
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "UpBall";
	}
	
	void Start () {
	
	}

	void Update () {
	
	}
	void OnDisable (){
		_ball.gameObject.SetActive(false);
	}

	private void UpBall(){
		if(!this.gameObject.activeSelf)
			return;
		
		tp = TweenPosition.Begin(_ball.gameObject, 0.3f, Vector3.up*10);
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "DownBall";
	}
	
	private void DownBall(){
		if(!this.gameObject.activeSelf)
			return;
		tp = TweenPosition.Begin(_ball.gameObject, 0.3f, Vector3.down*15);
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "UpBall";
	}
}
