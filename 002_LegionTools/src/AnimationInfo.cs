using System.Collections.Generic;

/// <summary>
/// A named animation of a sprite: its frames and how it repeats.
/// </summary>
public class AnimationInfo
{
    public string Name;
    public IList<Spriteoid> Spriteoids = new List<Spriteoid>();
    /// <summary>
    /// Starts again after the last frame when played by default.
    /// </summary>
    public bool Loop;
    /// <summary>
    /// Plays back to the first frame after reaching the last one.
    /// </summary>
    public bool LoopReverse;
}
