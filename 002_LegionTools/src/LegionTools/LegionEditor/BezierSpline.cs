namespace LegionTools.LegionEditor
{
	/// <summary>
	/// end point mode for bezier curve
	/// </summary>
	public enum eEndPointsMode
	{
		// automatic computed points
		AUTO,

		/// <summary>
		/// Value 1; AUTO at 0 is what an unset mode field holds.
		/// </summary>
		AUTOCLOSED,

		// explicit
		EXPLICIT
	};

	/// <summary>
	///  mode orientation for bezier curve
	/// </summary>
	public enum eOrientationMode
	{
		// oriented by node
		NODE,

		// oriented by tangent
		TANGENT
	};

	/// <summary>
	///  wrap mode for bezier curve
	/// </summary>
	public enum eWrapMode
	{
		// bounce to first and stop
		ONCE,

		// bounce to first and loop
		LOOP
	};
}
