/*
 * Fills the end-of-game panel each time it is enabled. It asks User whether the record changed,
 * shows the score (User.Bump) and the record, and puts User back in NORMAL mode. The buttons
 * either go back through the shared back-button stack or open a share dialog. That dialog's
 * description fills the {j} and {n} placeholders of User.GetFBString with the score and the nation
 * name.
 */
using UnityEngine;
using System.Collections.Generic;


public class EndedPanel : FinderBaseClass {

	private UILabel _score;
	private UILabel _newRecord;
	private UILabel _record;
	
	void Awake(){
		_score = getLabel("Container/Score/num");
		_record = getLabel("Container/Record/num");
		_newRecord = getLabel("Container/Record/New");
		// Hidden until OnEnable decides; Awake runs before the first OnEnable, so the labels are
		// found by then.
		_newRecord.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void OnEnable()
	{
		bool RecordUpdated = User.CheckRecord();
		_newRecord.gameObject.SetActive(RecordUpdated);
		_score.text = User.Bump.ToString();
		_record.text = User.Record.ToString();
		User.SetMode(User.UserMode.NORMAL);
	}
	
	void Start () {
	}
	
	void Update () {
	}
	
	public void BackToMenu()
	{
		Utils.onNativeBackButton();
	}
	
	public void Share()
	{
		
		Dictionary<string, object> data;
		
		data = new Dictionary<string, object>
	    {
	         { "link", "http://juggler.example/redirects/wcj.php" },
	         { "name", "World Cup Juggler" },
	         { "picture", "http://www.juggler.example/img/icon-wcj.png" },
	         { "caption", "Try World Cup Juggler!" },
	         { "href", "http://juggler.example/redirects/wcj.php" },
	         { "description", Utils.FormatString(User.GetFBString(), new Dictionary<string, string> {{"j",User.Bump.ToString()},{"n",User.NationName}}) }
		};
		
		
		FB.Instance.ShareDialog(data, (Dictionary<string, string> res) =>
		{
			D.L("SHARED",LogType.Log);
			foreach(KeyValuePair<string, string> k in res)
			{
				D.L(k.Key +" => "+k.Value,LogType.Log);
			}
			return;
		});
	}
	

}
