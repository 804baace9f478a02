using UnityEngine;

/// <summary>
/// One frame of a sprite animation: where it sits on its sheet, its size and timing.
/// </summary>
public class Spriteoid
{
    /// <summary>
    /// Mirror the frame horizontally.
    /// </summary>
    public bool flip;
    /// <summary>
    /// The frame id the animation holds on for a random delay, or -1 for none.
    /// </summary>
    public int pause = -1;
    /// <summary>
    /// Shortest and longest hold on the pause frame, in milliseconds.
    /// </summary>
    public int MinPauseDelay;
    public int MaxPauseDelay;
    /// <summary>
    /// How long the frame shows, in seconds.
    /// </summary>
    public float duration;
    /// <summary>
    /// UV of the frame's bottom-left corner on its sheet.
    /// </summary>
    public Vector2 corner { get; set; }
    /// <summary>
    /// UV size of the frame on its sheet.
    /// </summary>
    public Vector2 size { get; set; }
    /// <summary>
    /// Size of the frame in pixels (world units).
    /// </summary>
    public Vector2 spriteSize;
    /// <summary>
    /// Pixel position on the sheet of the frame's bottom-left corner, from the sheet's top.
    /// </summary>
    public Vector2 pixelUV;
    /// <summary>
    /// Size of the frame as the level is laid out, and the ratio from it to the drawn size.
    /// </summary>
    public Vector2 logicalSize;
    public Vector2 logicalToSize = Vector2.one;
    /// <summary>
    /// Where the frame is drawn from its reference point, in pixels.
    /// </summary>
    public Vector2 offset;
}
