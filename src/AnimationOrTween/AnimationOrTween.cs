namespace AnimationOrTween
{
	/// <summary>
	/// Direction to play the tweens.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction: -1 backwards, 1 forwards, 0 neither fixed direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Conditionals for disabling the object.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values line up with Direction: -1 after reverse, 1 after forward, 0 never.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Delegate conditionals.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Different triggers that can set off a tween.
	/// </summary>

	public enum Trigger
	{
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
