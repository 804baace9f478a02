namespace LegionTools.Tutorial
{
	public enum TutorialAnimationType
	{
		/// <summary>
		/// -1 keeps none outside both intervals below; the default value 0 is arrow_up_left, not
		/// none.
		/// </summary>
		none = -1,

		// hand arrow
		arrow_up_left = 0,	
		
		arrow_up_right = 1,	
			
		arrow_down = 2,		
		
		arrow_down_right = 3,

		// hand on top arrow
		arrow_on_top_up_left = 4,

		arrow_on_top_up_right = 5,

		arrow_on_top_right = 6,

		arrow_on_top_down = 7,

		arrow_on_top_down_right = 8,

		// hand with interaction animation
		click_interaction = 9,

		click_and_hold = 10,

		arrow_down_click = 11,

		firstSet = 12,

		secondSet = 13,

		destroy = 14,


		// arrow thief
		thief = 15,

		joy = 16,

		gold = 17,

		thief_freeze = 18,

		thief_shake = 19,

		// usefull go indexes
		// arrow interval
		arrow_min = arrow_up_left,

        /// <summary>
        /// The arrow interval runs 0 to 8, covering both hand-arrow groups.
        /// </summary>
        arrow_max = arrow_on_top_down_right,

		/// <summary>
		/// The bounce interval runs 12 to 17, so destroy, thief and joy fall inside it.
		/// </summary>
		bounce_anim_min = firstSet,

		bounce_anim_max = gold,
	}
}
