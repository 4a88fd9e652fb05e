using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween should play in as set by the trigger.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign encodes the direction: -1 is reverse, 0 is toggle and 1 is forward.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Whether the tweens will be disabled or enabled after playback finishes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// These values line up with Direction, with -1 for reverse and 1 for forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What happens when by default if the tween is not disabled after it finishes playing.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
