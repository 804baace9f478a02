using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the sprites of one sheet with one material and steps their animations each frame.
/// </summary>
public class SpriteManager : MonoBehaviour
{
    public SpriteManagerInfo info;
    public Material material;
    private List<SubSprite> subSprites = new List<SubSprite>();

    public void Init(SpriteManagerInfo managerInfo)
    {
        info = managerInfo;
        material = managerInfo.CreateMaterial();
    }

    public int GetRenderQueue()
    {
        return material.renderQueue;
    }

    public void Add(SubSprite subSprite)
    {
        subSprites.Add(subSprite);
    }

    public void Remove(SubSprite subSprite)
    {
        subSprites.Remove(subSprite);
    }

    void Update()
    {
        // A copy, as an anim-complete delegate may free sprites; sprites whose object is gone are dropped.
        foreach (SubSprite subSprite in subSprites.ToArray())
        {
            if (subSprite.client == null)
            {
                subSprites.Remove(subSprite);
            }
            else
            {
                subSprite.StepAnim(Time.deltaTime);
            }
        }
    }
}
