using UnityEngine;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class User {

	public static event Action OnTeamChange = null;
	public static event Action<Achievement> OnAchievementChange = null;
	public static event Action<UserMode> OnModeChange = null;

    public enum UserMode
    {
        NORMAL = 0,
        ZOMBIE = 1,
        ALIEN= 2
    }

    public enum Achievement
    {
        NONE = -1,
        INADEQUATE = 0,//Unfit
        MEDIOCRE,//Mediocre
        ACCEPTABLE,//Acceptable
        WONDERFUL,//Wonderful
        IMMENSE,//Immense
        HEROIC,//Heroic
    }

	public enum Teams 
	{ 
		NONE = -1, 
		ALGERIA = 0,
		ARGENTINA,
		AUSTRALIA,
		BELGIO,
		BOSNIA,
		BRAZIL,
		CAMEROON,
		CHILE,
		COLOMBIA,
		COSTA_RICA,
		COTE_IVOIRE,
		CROATIA,
		ECUADOR,
		ENGLAND,
		FRANCE,
		GERMANY,
		GHANA,
		GREECE,
		HONDURAS,
		IRAN,
		ITALY,
		JAPAN,
		KOREA_REPUBLIC,
		MEXICO,
		NETHERLANDS,
		NIGERIA,
		PORTUGAL,
		RUSSIA,
		SPAIN,
		SWITZERLAND,
		URUGUAY,
		USA
    }

	private const int spawnZombie = 250;
	private const int spawnAlien = 400;

    static string[] FBPhrases =  {
                                    "I juggled {j} times in World Cup Juggler! Can you make more?",
                                    "I made {j} juggles in World Cup Juggler! Can you beat me?",
                                    "I'm supporting {n} in World Cup Juggler!",
                                    "Many of us are juggling for {n}, join us on World Cup Juggler!",
                                    "I'm proud to juggle for {n} to get the highest score in World Cup Juggler!",
                                    "I improved my personal record on World Cup Juggler with {j} juggles!"
                                 };

	public static string[] NationsNames = {	"Algeria", 
											"Argentina", 
											"Australia", 
											"Belgium",
											"Bosnia and Herzegovina", 
											"Brazil", 
											"Cameroon", 
											"Chile", 
											"Colombia", 
											"Costa Rica", 
											"Côte d'Ivoire", 
											"Croatia",
											"Ecuador", 
											"England", 
											"France", 
											"Germany", 
											"Ghana", 
											"Greece", 
											"Honduras", 
											"Iran", 
											"Italy", 
											"Japan", 
											"Korea Replublic",
											"Mexico", 
											"Netherlands", 
											"Nigeria", 
											"Portugal", 
											"Russia", 
											"Spain", 
											"Switzerland", 
											"Uruguay", 
											"USA"};
	
	private static string _encryptedBump = string.Empty;
	public static int Bump{
		get{ return int.Parse(Utils.hexDecrypt(_encryptedBump, 963)); }
		set{ 
			_encryptedBump = Utils.hexEncrypt(value, 963);
			Score = value;
		}
	}

	public static bool Cheater{
		get;
		set;
	}

	public static int Score {
		get;
		set;
	}

	public static UserMode Mode {
        get;
		set;
    }
    
	public static Teams Team {
		get {
			return GetTeam();
		}
		set {
			SetTeam(value);
		}
	}
	
	public static Achievement Level {
		get;
		set;
    }
	
	public static int Record {
		get {
			return GetRecord();
		}
	}

	public static string GetFBString()
	{
		return FBPhrases[UnityEngine.Random.Range(0, FBPhrases.Length - 1)];
	}

	public static string GetFBStringRecord()
	{
		return FBPhrases[FBPhrases.Length - 1];
	}

	public static string NationName{
		get{ return Team == Teams.NONE ? string.Empty : NationsNames[(int)Team]; }
	}
	
	public static bool CheckRecord(int bump = -1) {
		if (bump == -1) {
			bump = Bump;
		}
		int currentRecord = Record;
        if (currentRecord < bump) {
            PPCache.SetInt("record", bump);  //update the record and make sure to write it to file in PlayerPrefs.
			return true; //this is a new record
        }
		return false; //not a new record
	}

	public static bool IsRecord(){
		return Bump > Record;
	}

	private static Teams GetTeam() {
        return (Teams)PPCache.GetInt("team", -1); //Return set value or the default.
	}
	
	private static void SetTeam(Teams t) {
		PPCache.SetInt("team", (int)t);
		if(OnTeamChange != null)
			OnTeamChange();
    }
	
	private static int GetRecord() {
		return PPCache.GetInt("record", 0); //Return set value or the default.
    }
	
	public static void ResetData(){
		PPCache.DeleteAll();
    }

	public static void deleteFBData() {
		PPCache.DeleteKey("fbId");
    }

    public static bool isFacebookLogged() {
        return FacebookAndroid.isSessionValid();
    }

    public static void SetFBId(string id)
    {
        PPCache.SetString("fbId", id);
    }

    public static string GetFBId()
    {
		return PPCache.GetString("fbId", "fakeFBId");
    }
	
	public static int ToSend{
		get{ 
			return int.Parse(Utils.hexDecrypt(PPCache.GetString("_an", Utils.hexEncrypt(0, 518)), 518)); 
		}
		set{ PPCache.SetString("_an", Utils.hexEncrypt(value, 518)); }
	}

	public static int RecordToSend{
		get{ 
			return int.Parse(Utils.hexDecrypt(PPCache.GetString("_anR", Utils.hexEncrypt(0, 518)), 518)); 
		}
		set{ PPCache.SetString("_anR", Utils.hexEncrypt(value, 518)); }
	}
	public static void _Init() {
		// Removing before adding keeps one copy when a new scene's GameManager calls this again.
		GameManager.OnStatusChange -= _HandleOnStatusChange;
		GameManager.OnStatusChange += _HandleOnStatusChange;
		BallManagerMove.OnBallKicked -= _HandleOnBallKicked;
		BallManagerMove.OnBallKicked += _HandleOnBallKicked;
	}
	
	private static void _HandleOnStatusChange(GameManager.GameStates state, GameManager.GameStates from){
		switch(state){
			case GameManager.GameStates.STARTING:
			    Bump = 0;
				break;
			
			case GameManager.GameStates.STARTED:
				Bump = 0;
				break;
			
			case GameManager.GameStates.ENDING:
				if(Bump != 0){
					ToSend += Bump;
					if (RecordToSend < Bump) {
						RecordToSend = Bump;
					}
					http.TestConnection((connected) =>{
						if(connected){ Server.SendResultLeaderboard (); }
					});
				}
				break;
		}

	}

	private static void _HandleOnBallKicked(){
		Bump ++;

		int rec = Record != 0 ? Record : 10;
		float perRecord = rec / 6f;
		if(Bump <= perRecord){ _SetAchievement(Achievement.INADEQUATE); }
		if(Bump > perRecord && Bump <= perRecord*2){ _SetAchievement(Achievement.MEDIOCRE); }
		if(Bump > perRecord*2 && Bump <= perRecord*3){ _SetAchievement(Achievement.ACCEPTABLE); }
		if(Bump > perRecord*3 && Bump <= perRecord*4){ _SetAchievement(Achievement.WONDERFUL); }
		if(Bump > perRecord*4 && Bump < perRecord*6){ _SetAchievement(Achievement.IMMENSE); }
		if(Bump >= perRecord*6){ _SetAchievement(Achievement.HEROIC); }

		if(Bump == spawnZombie ){ SetMode(UserMode.ZOMBIE); }
		if(Bump == spawnAlien ){ SetMode(UserMode.ALIEN); }
	}

	public static void SetMode(UserMode m){
		if(Mode != m){
			Mode = m;
			if(OnModeChange != null) {
				OnModeChange(Mode); 	
			}	
		}			
	}
	
	private static void _SetAchievement(Achievement a){
		if(Level != a){
			Level = a;
			if(OnAchievementChange != null) {
				OnAchievementChange(Level);
			}
		}
	}

	public static void setAudioEnabled(bool e = true) {
		PPCache.SetInt("uAudio", e?1:0);
		
	}
	
	public static bool isAudioEnabled() {
		int e = PPCache.GetInt("uAudio", 1); //default is 1
		return ((e == 1) ? true : false);
	}

	public static float GetMusicVolume(bool checkAudio = false) {
		if(checkAudio && !isAudioEnabled()){ return 0f; }
		return PPCache.GetFloat("music", 1f);
	}

	public static void SetMusicVolume(float val) {
		PPCache.SetFloat("music", val);
	}

	public static float GetSFXVolume(bool checkAudio = false) {
		if(checkAudio && !isAudioEnabled()){ return 0f; }
		return PPCache.GetFloat("sfx", 1f);
	}

	public static void SetSFXVolume(float val) {
		PPCache.SetFloat("sfx", val);
	}
}
