using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// A container for a list of SubSprites, where only one is visible at a time.
/// </summary>
public class Sprite
{
    /// <summary>
    /// The combined list of SubSprites in this Sprite.
    /// </summary>
    public IEnumerable<SubSprite> SubSprites { get { return subSprites; } }
    /// <summary>
    /// The width of the current SubSprite in this Sprite.
    /// </summary>
    public float width { get { return this.currentSprite.width; } }
    /// <summary>
    /// The height of the current SubSprite in this Sprite.
    /// </summary>
    public float height { get { return this.currentSprite.height; } }
    /// <summary>
    /// If true, the entire sprite (all subsprites) are hidden.
    /// </summary>
    public bool hidden
    {
        // True only when every SubSprite is hidden; with no SubSprites added the loop does not run
        // and the result is true.
        get
        {
            bool accumulate = true;
            foreach (var subSprite in subSprites)
            {
                accumulate &= subSprite.hidden;
            }
            return accumulate;
        }
        // Every SubSprite is hidden first, and then only the current one takes the new value, so
        // at most one SubSprite is ever shown. Without a current SubSprite the last step throws.
        set
        {
            foreach (var subSprite in subSprites)
            {
                subSprite.hidden = true;
            }
            currentSprite.hidden = value;
        }
    }
    /// <summary>
    /// The reference point offset of the currently active SubSprite.
    /// </summary>
    public Vector2 ReferencePointOffset { get { return currentSprite.ReferencePointOffset; } }
    /// <summary>
    /// If the currently collectivey played animation is looping.
    /// </summary>
    public bool IsLooping { get { return currentSprite.IsLooping; } }
    /// <summary>
    /// The currently active animation.
    /// </summary>
    public string CurrentAnimPlayed { get { return currentSprite.CurrentAnimPlayed; } }
    /// <summary>
    /// The current frame of the currently active animation.
    /// </summary>
    public int CurrentFrame { get { return currentSprite.CurrentFrame; } }
    /// <summary>
    /// Color of the sprite. Convenience way to set the color of all SubSprites.
    /// </summary>
    public Color color { get { return currentSprite.color; } 
        // The getter reads only the current SubSprite, but the setter writes every SubSprite so
        // that switching animation keeps the tint.
        set
        {
            // When setting, we set all subsprites.
            foreach (var subSprite in subSprites)
            {
                subSprite.color = value;
            }
        }
    }
    /// <summary>
    /// The transform of the currently active SubSprite.
    /// </summary>
    public Transform clientTransform { get { return this.currentSprite.clientTransform; } }
    /// <summary>
    /// The GameObject of the currently active SubSprite.
    /// </summary>
    public GameObject client { get { return this.currentSprite.client; } }
    /// <summary>
    /// The SpriteManager of the currently active SubSprite.
    /// </summary>
    public SpriteManager manager { get { return this.currentSprite.manager; } }
    /// <summary>
    /// Get/Set the currently active Spriteoid, i.e. the current frame of the currently active animation within the SubSprite.
    /// </summary>
    public Spriteoid CurrentSpriteoid
    {
        get
        {
            return currentSprite.CurrentSpriteoid;
        }
        // Every SubSprite receives the same Spriteoid, not only the current one.
        set
        {
            foreach (var subSprite in subSprites)
            {
                subSprite.CurrentSpriteoid = value;
            }
        }
    }
    /// <summary>
    /// Offset the texture coordinates of the currently active animation within the SubSprite.
    /// Convenience function to offset the texture coordinates of all SubSprites simultaneously.
    /// </summary>
    public Vector2 uvDimensions
    {
        get { return currentSprite.uvDimensions; }
        set
        {
            foreach (var subSprite in subSprites)
            {
                subSprite.uvDimensions = value;
            }
        }
    }
    /// <summary>
    /// The name of the active animation.
    /// </summary>
    public string Name { get { return this.currentSprite.Name; } }
    /// <summary>
    /// Get draw layer for this SubSprite. Higher layers are drawn behind lower layers.
    /// </summary>
    /// <value>The draw layer.</value>
    public int drawLayer { 
        get { return currentSprite.drawLayer; } 
        set
        {
            foreach (var subSprite in subSprites)
            {
                subSprite.drawLayer = value;
            }
        }
    }
    /// <summary>
    /// The SpriteInfo class of the currently active cel (SubSprite).
    /// </summary>
    public SpriteInfo Infos { get { return this.currentSprite.Infos; } }
    /// <summary>
    /// The set of available animation names for this sprite.
    /// </summary>
    public IEnumerable<string> AnimationNames { get { return animations.Keys; } }
    /// <summary>
    /// Null until the first AddSubSprite call; every member that reads the current SubSprite throws
    /// before then.
    /// </summary>
    private SubSprite currentSprite;
    private List<SubSprite> subSprites = new List<SubSprite>();
    /// <summary>
    /// Maps each animation name to the SubSprite that holds it. When two SubSprites hold the same
    /// name, the one added last wins.
    /// </summary>
    private Dictionary<string, SubSprite> animations = new Dictionary<string, SubSprite>();
    /// <summary>
    /// Add a SubSprite to this Sprite.
    /// </summary>
    /// <param name="s">The SubSprite to add.</param>
    public void AddSubSprite(SubSprite s)
    {
        // The first SubSprite added becomes the current one and keeps its own hidden state; every
        // later one starts hidden.
        if(currentSprite == null)
        {
            currentSprite = s;
        }
        else
        {
            // Hide the rest.
            s.hidden = true;
        }
        // Store all animations with this SubSprite.
        foreach(var anim in s.Infos.Animations.Keys)
        {
            // An existing entry with the same name is overwritten by this SubSprite.
            animations[anim] = s;
        }
        subSprites.Add(s);
    }
    /// <summary>
    /// Returns the name of the currently active SubSprite.
    /// </summary>
    public string GetName()
    {
        return currentSprite.GetName();
    }
    /// <summary>
    /// Frees all SubSprites and the contents of this Sprite.
    /// </summary>
    public void FreeSprite()
    {
        // Frees every SubSprite, but the list, the animation map and the current SubSprite stay
        // set, so later calls still reach the freed parts.
        foreach (var subSprite in subSprites)
        {
            subSprite.FreeSprite();
        }
    }
    /// <summary>
    /// Returns the GameObject of the currently active SubSprite.
    /// </summary>
    /// <returns>The game object.</returns>
    public GameObject GetGameObject()
    {
        return currentSprite.GetGameObject();
    }
    /// <summary>
    /// Update both the position and/or z-percentage of the Sprite.
    /// The z-percentage for each SubSprite is the same.
    /// </summary>
    public void Transform()
    {
        foreach(var subSprite in subSprites)
        {
            subSprite.Transform();
        }
    }
    /// <summary>
    /// Set the draw layer for all SubSprites. This is the Z-value passed to the client.
    /// </summary>
    /// <param name="v">The draw layer.</param>
    public void SetDrawLayer(int v)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetDrawLayer(v);
        }
    }
    /// <summary>
    /// When enabled, the final z-value passed to the client manager is determined by the draw layer plus the y-position.
    /// The final Z-value = draw layer + y-position.
    /// </summary>
    /// <param name="value">The bool passed to the client manager.</param>
    public void SetDrawLayerAsZOrder(bool value)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetDrawLayerAsZOrder(value);
        }
    }
    /// <summary>
    /// Get the position of the  SubSprite. This position refers to its top left corner.
    /// </summary>
    public Vector2 GetPosition()
    {
        return currentSprite.GetPosition();
    }
    /// <summary>
    /// Set the position of the SubSprite. This position refers to its top left corner.
    /// </summary>
    public void SetPosition(float x, float y, Vector2 offset3_2)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetPosition(x, y, offset3_2);
        }
    }
    /// <summary>
    /// Set the position of the SubSprite. This position refers to its top left corner.
    /// </summary>
    public void SetPosition(float x, float y)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetPosition(x, y);
        }
    }
    /// <summary>
    /// Set the position of the SubSprite. This position refers to its top left corner.
    /// </summary>
    public void SetPosition(Vector2 pos, bool debugWarning)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetPosition(pos, debugWarning);
        }
    }
    /// <summary>
    /// Set the position of the SubSprite. This position refers to its top left corner.
    /// </summary>
    public void SetPosition(Vector2 pos)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetPosition(pos);
        }
    }
    /// <summary>
    /// Get the position from the center of the SubSprite.
    /// </summary>
    public Vector2 GetCenterPosition()
    {
        return currentSprite.GetCenterPosition();
    }
    /// <summary>
    /// Set the position from the center of the sprite.
    /// </summary>
    public void SetCenterPosition(float x, float y)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetCenterPosition(x, y);
        }
    }
    /// <summary>
    /// Set the position from the center of the sprite.
    /// </summary>
    public void SetCenterPosition(Vector2 pos)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetCenterPosition(pos);
        }
    }
    /// <summary>
    /// Set the local position relative to its parent object.
    /// </summary>
    public void SetLocalPosition(Vector2 pos, bool debugWarning)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetLocalPosition(pos, debugWarning);
        }
    }
    /// <summary>
    /// Set the local position relative to its parent object.
    /// </summary>
    public void SetLocalPosition(Vector2 pos)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetLocalPosition(pos);
        }
    }
    /// <summary>
    /// Get the Z-percentage of the sprite.
    /// </summary>
    public float GetZ()
    {
        return currentSprite.GetZ();
    }
    /// <summary>
    /// Set the z-percentage of all SubSprites (0 min, 1 max). 
    /// </summary>
    public void SetZ(float z)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetZ(z);
        }
    }
    /// <summary>
    /// Resize this SubSprite.
    /// </summary>
    public void SetSizeXY(float width, float height)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetSizeXY(width, height);
        }
    }
    /// <summary>
    /// Convenience method to set the color of all SubSprites simultaneously.
    /// Tints the texture.
    /// </summary>
    public void SetColor(Color c)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetColor(c);
        }
    }
    /// <summary>
    /// Set the callback for when an animation has finished playing.
    /// </summary>
    public void SetAnimCompleteDelegate(SubSprite.AnimCompleteDelegate del)
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.SetAnimCompleteDelegate(del);
        }
    }
    /// <summary>
    /// Start playing an animation. Will hide all other SubSprites except the one with this animation.
    /// </summary>
    public void PlayAnim(string name, bool loop)
    {
        // When the current SubSprite is already playing this name, it is restarted in place
        // without stopping the others or changing visibility.
        if(currentSprite.IsAnimPlaying(name))
        {
            // we don't need to bother with stopping it.
            currentSprite.PlayAnim(name, loop);
            return;
        }
        // Stop all SubSprites.
        foreach (var subSprite in subSprites)
        {
            subSprite.StopAnim();
        }
        // A missing name is logged, and the sprite is left stopped.
        if(!animations.ContainsKey(name))
        {
            Debug.Log("Anim not found: " + name + " in sprite: " + Name);
            return;
        }
        // Set the current anim, and transfer some of the settings.
        var newSubSprite = animations[name];
        newSubSprite.hidden = currentSprite.hidden;
        // Always hide the old sprite.
        if (currentSprite != newSubSprite)
        {
            currentSprite.hidden = true;
        }
        currentSprite = newSubSprite;
        // Play.
        currentSprite.PlayAnim(name, loop);
    }
    /// <summary>
    /// Play every animation with a random frame.
    /// </summary>
    /// <param name="name">The name of animation to start playing at a random frame.</param>
    public void PlayAnimRandom(string name)
    {
        // Same switching steps as PlayAnim, but an unknown name is not logged and throws straight
        // from the lookup.
        if (currentSprite.IsAnimPlaying(name))
        {
            // we don't need to bother with stopping it.
            currentSprite.PlayAnimRandom(name);
            return;
        }
        // Stop all SubSprites.
        foreach (var subSprite in subSprites)
        {
            subSprite.StopAnim();
        }
        // Set the current anim, and transfer some of the settings.
        var newSubSprite = animations[name];
        newSubSprite.hidden = currentSprite.hidden;
        // Always hide the old sprite.
        if (currentSprite != newSubSprite)
        {
            currentSprite.hidden = true;
        }
        currentSprite = newSubSprite;
        // Play.
        currentSprite.PlayAnimRandom(name);
    }
    /// <summary>
    /// Stop all animations.
    /// </summary>
    public void StopAnim()
    {
        foreach (var subSprite in subSprites)
        {
            subSprite.StopAnim();
        }
    }
    /// <summary>
    /// Returns true if this animation is currently playing.
    /// </summary>
    public bool IsAnimPlaying(string name)
    {
        return currentSprite.IsAnimPlaying(name);
    }
    /// <summary>
    /// Get the percentage of the active animation played: 1 is 100%, i.e. at the end. It is a percentage of all frames of this animation.
    /// </summary>
    public float GetAnimRatio()
    {
        return currentSprite.GetAnimRatio();
    }
    /// <summary>
    /// Set the percentage of the active animation played: 1 is 100%, i.e. at the end. It is a percentage of all frames of this animation.
    /// </summary>
    public void SetAnimRatio(float Ratio)
    {
        // Every SubSprite gets the same ratio, whatever animation each one holds.
        foreach (var subSprite in subSprites)
        {
            subSprite.SetAnimRatio(Ratio);
        }
    }
    /// <summary>
    /// Returns how many loops the active SubSprite has done.
    /// Loop cycles start at zero.
    /// </summary>
    public int GetLoopCount()
    {
        return currentSprite.GetLoopCount();
    }
}
