using System.Collections.Generic;

/// <summary>
/// The part of a sprite that lives on one sheet: its animations by name.
/// </summary>
public class SpriteInfo
{
    public string Name;
    public Dictionary<string, AnimationInfo> Animations = new Dictionary<string, AnimationInfo>();
    /// <summary>
    /// The animation this part shows when nothing else was asked for.
    /// </summary>
    public AnimationInfo DefaultAnim;
    /// <summary>
    /// The sheet this part is drawn from.
    /// </summary>
    public SpriteManagerInfo ManagerInfo;
}
