namespace AnimationOrTween
{
	/// <summary>
	/// What to do when an animation is activated?
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the game object and play the animation.
		/// </summary>

		EnableThenPlay = 1,
	}
}
