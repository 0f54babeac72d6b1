namespace AnimationOrTween
{
	/// <summary>
	/// In which instances do you want the animation to disable the game object?
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Do not disable the game object at the end of the animation.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disalbe the game object after a forward playback.
		/// </summary>

		DisableAfterForward = 1,

		/// <summary>
		/// Disalbe the game object if the animation is played in reverse.
		/// </summary>
		
		DisableAfterReverse = -1,
	}
}
