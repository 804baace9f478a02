using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Makes sprites by name from the sprite-set data, the text asset "SpriteSet" (see its header for
/// the format). A sprite has one part per sheet that holds some of its animations; a new sprite
/// plays its default animation (DefaultAnims, else the first one listed).
/// </summary>
public static class SpriteSet
{
    private static Dictionary<string, List<SpriteInfo>> sprites;
    private static Dictionary<string, AnimationInfo> defaults;
    private static List<SpriteManagerInfo> sheets = new List<SpriteManagerInfo>();
    private static Dictionary<string, SpriteManager> managers = new Dictionary<string, SpriteManager>();

    /// <summary>
    /// Reads the sprite-set data; sheets load again on first use.
    /// </summary>
    public static void Init()
    {
        managers = new Dictionary<string, SpriteManager>();
        sprites = new Dictionary<string, List<SpriteInfo>>();
        defaults = new Dictionary<string, AnimationInfo>();
        sheets = new List<SpriteManagerInfo>();
        Dictionary<string, string> defaultAnims = DefaultAnims.Get;
        SpriteManagerInfo sheet = null;
        SpriteInfo part = null;
        foreach (string line in AssetLoader.Load<TextAsset>("SpriteSet").text.Split('\n'))
        {
            string[] words = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            if (words[0] == "sheet")
            {
                sheet = new SpriteManagerInfo { materialName = words[1], InGame = words[2] == "ingame" };
                sheets.Add(sheet);
            }
            else if (words[0] == "sprite")
            {
                part = new SpriteInfo { Name = words[1], ManagerInfo = sheet };
                if (!sprites.ContainsKey(part.Name))
                {
                    sprites[part.Name] = new List<SpriteInfo>();
                }
                sprites[part.Name].Add(part);
                Vector2 size = new Vector2(Number(words[2]), Number(words[3]));
                string defaultAnim;
                defaultAnims.TryGetValue(part.Name, out defaultAnim);
                for (int i = 4; i < words.Length; i++)
                {
                    AnimationInfo anim = ReadAnimation(words[i], size);
                    part.Animations[anim.Name] = anim;
                    if (part.DefaultAnim == null || anim.Name == defaultAnim)
                    {
                        part.DefaultAnim = anim;
                    }
                }
                if (!defaults.ContainsKey(part.Name) || part.DefaultAnim.Name == defaultAnim)
                {
                    defaults[part.Name] = part.DefaultAnim;
                }
            }
        }
    }

    /// <summary>
    /// NAME:FRAMES:SECONDS:LOOP:REVERSE:PAUSEFRAME:MINMS:MAXMS; blank frames side by side across the sheet.
    /// </summary>
    private static AnimationInfo ReadAnimation(string word, Vector2 size)
    {
        string[] fields = word.Split(':');
        AnimationInfo anim = new AnimationInfo { Name = fields[0], Loop = fields[3] == "1", LoopReverse = fields[4] == "1" };
        int frames = int.Parse(fields[1], CultureInfo.InvariantCulture);
        for (int i = 0; i < frames; i++)
        {
            Spriteoid frame = new Spriteoid();
            frame.duration = Number(fields[2]);
            frame.pause = int.Parse(fields[5], CultureInfo.InvariantCulture);
            frame.MinPauseDelay = int.Parse(fields[6], CultureInfo.InvariantCulture);
            frame.MaxPauseDelay = int.Parse(fields[7], CultureInfo.InvariantCulture);
            frame.spriteSize = size;
            frame.corner = new Vector2(i / (float)frames, 0f);
            frame.size = new Vector2(1f / frames, 1f);
            frame.pixelUV = new Vector2(i * size.x, size.y);
            frame.logicalSize = size;
            anim.Spriteoids.Add(frame);
        }
        return anim;
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A visible sprite playing its default animation, or null (logged) for a name not in the data.
    /// </summary>
    public static Sprite InstanciateSprite(string name)
    {
        return InstanciateSprite(name, true);
    }

    /// <summary>
    /// A sprite playing its default animation, looping as the data says, shown or hidden.
    /// </summary>
    public static Sprite InstanciateSprite(string name, bool visible)
    {
        AnimationInfo anim;
        Sprite sprite = Create(name, out anim);
        if (sprite != null)
        {
            sprite.PlayAnim(anim.Name, anim.Loop);
            sprite.hidden = !visible;
        }
        return sprite;
    }

    /// <summary>
    /// A visible sprite playing its default animation, looping or once.
    /// </summary>
    public static Sprite InstanciateAnimatedSprite(string name, bool loop)
    {
        AnimationInfo anim;
        Sprite sprite = Create(name, out anim);
        if (sprite != null)
        {
            sprite.PlayAnim(anim.Name, loop);
        }
        return sprite;
    }

    private static Sprite Create(string name, out AnimationInfo defaultAnim)
    {
        if (sprites == null)
        {
            Init();
        }
        List<SpriteInfo> parts;
        if (!sprites.TryGetValue(name, out parts))
        {
            Debug.LogWarning("Sprite not found in the sprite set: " + name);
            defaultAnim = null;
            return null;
        }
        defaultAnim = defaults[name];
        Sprite sprite = new Sprite();
        foreach (SpriteInfo part in parts)
        {
            sprite.AddSubSprite(new SubSprite(part, GetManager(part.ManagerInfo)));
        }
        return sprite;
    }

    private static SpriteManager GetManager(SpriteManagerInfo info)
    {
        SpriteManager manager;
        if (!managers.TryGetValue(info.materialName, out manager) || manager == null)
        {
            manager = new GameObject("SpriteManager " + info.materialName).AddComponent<SpriteManager>();
            manager.Init(info);
            managers[info.materialName] = manager;
        }
        return manager;
    }

    /// <summary>
    /// Loads the in-game sheets ahead of their first sprite (once the level's background is baked).
    /// </summary>
    public static void DoPreloadInGame()
    {
        if (sprites == null)
        {
            Init();
        }
        foreach (SpriteManagerInfo sheet in sheets)
        {
            if (sheet.InGame)
            {
                GetManager(sheet);
            }
        }
    }

    /// <summary>
    /// Releases the in-game sheets before a level loads.
    /// </summary>
    public static void OnLevelWasLoaded(int level)
    {
        foreach (SpriteManagerInfo sheet in sheets)
        {
            SpriteManager manager;
            if (sheet.InGame && managers.TryGetValue(sheet.materialName, out manager))
            {
                if (manager != null)
                {
                    UnityEngine.Object.Destroy(manager.gameObject);
                }
                managers.Remove(sheet.materialName);
            }
        }
    }

    /// <summary>
    /// The first part of a sprite (the one drawn from the first sheet that lists it).
    /// </summary>
    public static SpriteInfo GetSpriteInfo(string name)
    {
        if (sprites == null)
        {
            Init();
        }
        return sprites[name][0];
    }
}
