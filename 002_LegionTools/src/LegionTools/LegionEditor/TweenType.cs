/*
 * Names five tween kinds; values are implicit, numbered zero to four in declaration order.
 */
namespace LegionTools.LegionEditor
{
	public enum TweenType
	{
		TweenPosition,
		TweenRotation,
		TweenAlpha,
		TweenSpriteAlpha,
		TweenScale
	}
}
