namespace LegionTools.Tutorial
{
	/// <summary>
	/// Values are implicit, so inserting or reordering a member renumbers every later one.
	/// </summary>
	public enum TutoTweenType
	{
		// tuto arrows animations
		arrow,
		arrow_click,

		// tuto antenna animations
		hand_click,
		cursor_click,
		mouse_click_right,
		mouse_click_left,
		hand_click_and_hold,
		
		// number tween
		number_zero,
		number_one,
		number_two,

		// bounce animation
		bounce,

		// thief animation
		thief_walking,
		thief_caught,
		thief_shake_right,
		thief_shake_left,

		// tween arrow thief
		tweenArrowThief
	}


}
