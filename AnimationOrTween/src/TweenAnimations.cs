/*
 * Holds a shared curve that overshoots to 1.05 at time 0.8 before settling at 1.
 */
using UnityEngine;

public static class TweenAnimations {
	
	public static AnimationCurve rebound = new AnimationCurve(
		                              new Keyframe(0f, 0f), 
		                              new Keyframe(0.8f, 1.05f), 
		                              new Keyframe(1f, 1f));
}
