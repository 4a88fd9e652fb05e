/*
 * Turns game actions into named analytics events sent through Flurry.Instance, converting numbers
 * to strings for the parameter maps; every method returns the instance for chaining.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryEvents {
	private static FlurryEvents instance;

	private FlurryEvents() {
	}

	/// <summary>
	/// Created on first access and reused afterwards.
	/// </summary>
	public static FlurryEvents Instance { 
		get { 
			if (instance == null) {
				instance = new FlurryEvents();
			}
			return instance; 
		} 
	}

	public FlurryEvents likeButton(){
		Flurry.Instance.LogEvent("LikeButton");
		return this;
	}

	public FlurryEvents changeTeam(string team){
		Dictionary<string, string> parameters = new Dictionary<string, string>()  {{"team", team}};
		Flurry.Instance.LogEvent("changeTeam", parameters);
		return this;
	}

	public FlurryEvents play(){
		Flurry.Instance.LogEvent("play");
		return this;
	}

	/// <summary>
	/// Opens the timed jugglingTime event that jugglingTimeStop later closes by the same name.
	/// </summary>
	public FlurryEvents jugglingTimeStart(string team, int record){
		Dictionary<string, string> parameters = new Dictionary<string, string>()  {{"team", team}, {"record", record.ToString()}};
		Flurry.Instance.LogEvent("jugglingTime", parameters, true);
		return this;
	}

	public FlurryEvents jugglingTimeStop(int score, int record){
		Dictionary<string, string> parameters = new Dictionary<string, string>()  {{"score", score.ToString()}, {"record", record.ToString()}};
		Flurry.Instance.EndTimedEvent("jugglingTime", parameters);
		return this;
	}
}
