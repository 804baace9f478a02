/*
 * Exercises the sprite layer. SpriteSet creates sprites by name from its sheets, each Sprite
 * drives one or more SubSprite parts that own a mesh, and UVAnimation steps through the frames.
 * Tests advance the host clock to check frame timing, loop counts and completion. They read the
 * meshes directly to see positions, colours, sizes and texture coordinates. The constructor resets
 * the host and loads the sprite set before any sprite is made.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpriteTests
{
    public SpriteTests()
    {
        UnityHost.Reset();
        SpriteSet.Init();
    }

    /// <summary>
    /// Each part keeps its own mesh on its game object, which the tests read to check vertices,
    /// colours and UVs.
    /// </summary>
    static Mesh MeshOf(SubSprite part)
    {
        return part.GetGameObject().GetComponent<MeshFilter>().mesh;
    }

    [Fact]
    public void InstanciateSpriteGivesAVisibleSpritePlayingItsDefaultAnimation()
    {
        Sprite steak = SpriteSet.InstanciateSprite("top_icon_steak");

        Assert.False(steak.hidden);
        Assert.True(steak.IsAnimPlaying("_default"));
        GameObject go = steak.GetGameObject();
        Assert.Equal("top_icon_steak", go.name);
        Assert.True(go.GetComponent<MeshRenderer>().enabled);
        // Vertex 2 is the corner at the width and the negated height, so this 40 by 40 sprite puts
        // it at (40, -40).
        Assert.Equal(new Vector3(40, -40, 0), go.GetComponent<MeshFilter>().mesh.vertices[2]);

        // An unknown name gives null and a log line that names it.
        Assert.Null(SpriteSet.InstanciateSprite("no_such_sprite"));
        Assert.Contains(UnityHost.Logs, l => l.Value.Contains("no_such_sprite"));
    }

    [Fact]
    public void AMultiPartSpritePlaysANamedAnimationOnItsPartThenCallsTheDelegateOnce()
    {
        Sprite effect = SpriteSet.InstanciateSprite("construction_complete");
        SubSprite[] parts = effect.SubSprites.ToArray();
        Assert.True(effect.IsAnimPlaying("upgrade"));
        Assert.False(parts[0].hidden);
        // The starting animation runs on the first part, so only that part is visible. Switching
        // to "particles" swaps which part is shown.
        Assert.True(parts[1].hidden);

        int completed = 0;
        effect.SetAnimCompleteDelegate(() => completed++);
        effect.PlayAnim("particles", false);
        Assert.True(parts[0].hidden);
        Assert.False(parts[1].hidden);

        // 12 frames of 0.06 s, not looping.
        UnityHost.RunSeconds(0.3f);
        // The animation lasts 0.72 s in all, so at 0.3 s it is still running. After one more
        // second it has ended on frame 11 with ratio 1 and a u offset of 11/12, and the delegate
        // has been called once.
        Assert.True(effect.IsAnimPlaying("particles"));
        Assert.InRange(effect.CurrentFrame, 1, 10);
        UnityHost.RunSeconds(1f);
        Assert.False(effect.IsAnimPlaying("particles"));
        Assert.Equal(11, effect.CurrentFrame);
        Assert.Equal(1f, effect.GetAnimRatio());
        Assert.Equal(new Vector2(11 / 12f, 0), MeshOf(parts[1]).uv[1]);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void ALoopingAnimationCountsLoopsTakesARatioAndStartsOnAnyRandomFrame()
    {
        // 8 frames of 0.08 s: one loop every 0.64 s.
        Sprite meat = SpriteSet.InstanciateAnimatedSprite("add_meat", true);
        UnityHost.RunSeconds(1.5f);
        Assert.True(meat.IsAnimPlaying("_default"));
        // Two full loops take 1.28 s, so at 1.5 s the third loop is unfinished.
        Assert.Equal(2, meat.GetLoopCount());

        meat.SetAnimRatio(0.5f);
        // A ratio of 0.5 over 8 frames gives frame 4. Reading it back divides by the 7 steps
        // between the first and last frame, which gives 4/7.
        Assert.Equal(4, meat.CurrentFrame);
        Assert.Equal(4 / 7f, meat.GetAnimRatio(), 3);

        HashSet<int> starts = new HashSet<int>();
        // 200 random starts are expected to land on all 8 frames.
        for (int i = 0; i < 200; i++)
        {
            meat.StopAnim();
            meat.PlayAnimRandom("_default");
            starts.Add(meat.CurrentFrame);
        }
        Assert.Equal(8, starts.Count);

        // An unknown animation is logged with the sprite's name, and the animation that was
        // playing stops.
        meat.PlayAnim("no_such_anim", true);
        Assert.Contains(UnityHost.Logs, l => l.Value == "Anim not found: no_such_anim in sprite: add_meat");
        Assert.False(meat.IsAnimPlaying("_default"));
    }

    [Fact]
    public void APauseFrameHoldsTheAnimationForItsDelay()
    {
        // 4 looping frames of 0.1 s, holding on frame 0 for 2 to 4 s.
        Sprite amber = SpriteSet.InstanciateSprite("icon_amber");
        // Frame 0 holds for at least 2 s, so no loop has finished at 1.5 s. By 4.5 s one loop has.
        UnityHost.RunSeconds(1.5f);
        Assert.Equal(0, amber.CurrentFrame);
        Assert.Equal(0, amber.GetLoopCount());
        UnityHost.RunSeconds(3f);
        Assert.Equal(1, amber.GetLoopCount());
    }

    /// <summary>
    /// Records the index of each frame GetNextFrame gives, including the frame returned together
    /// with false, so the lists show how a run ends.
    /// </summary>
    static List<int> Play(UVAnimation anim, IList<Spriteoid> frames)
    {
        List<int> shown = new List<int>();
        Spriteoid frame;
        bool more;
        do
        {
            more = anim.GetNextFrame(out frame);
            shown.Add(frames.IndexOf(frame));
        } while (more);
        return shown;
    }

    [Fact]
    public void PlayEndsOnItsEndFrameEitherWayAndLoopReverseTurnsBackOnce()
    {
        AnimationInfo info = new AnimationInfo { Name = "a" };
        for (int i = 0; i < 3; i++)
        {
            info.Spriteoids.Add(new Spriteoid { duration = 0.1f });
        }
        // The animation is made without a sprite, so only its frame stepping is under test.
        UVAnimation anim = new UVAnimation(null, info);

        anim.PlayInReverse();
        // Reverse play ends on frame 0. With loopReverse, a forward run turns back once at the
        // end. Plain forward play repeats its end frame on the final call and stays there.
        Assert.Equal(new[] { 2, 1, 0 }, Play(anim, info.Spriteoids));

        anim.Reset();
        anim.loopReverse = true;
        Assert.Equal(new[] { 0, 1, 2, 1, 0 }, Play(anim, info.Spriteoids));

        anim.Reset();
        anim.loopReverse = false;
        Assert.Equal(new[] { 0, 1, 2, 2 }, Play(anim, info.Spriteoids));
        Assert.Same(info.Spriteoids[2], anim.GetCurrentFrame());
    }

    [Fact]
    public void SettersReachEveryPartAndTransformMovesTheGameObject()
    {
        UnityHost.SetScreen(960, 640, 160);
        Sprite effect = SpriteSet.InstanciateSprite("construction_complete");
        SubSprite[] parts = effect.SubSprites.ToArray();
        GameObject go = effect.GetGameObject();

        // On a 960 by 640 screen the offset (32, 64) is added, which gives (42, 84), and the
        // transform takes y negated. On 1024 by 768 the offset is not applied.
        effect.SetPosition(10, 20, new Vector2(32, 64));
        Assert.All(parts, p => Assert.Equal(new Vector2(42, 84), p.GetPosition()));
        Assert.Equal(new Vector3(42, -84, 0), go.transform.position);
        UnityHost.SetScreen(1024, 768, 160);
        effect.SetPosition(10, 20, new Vector2(32, 64));
        Assert.Equal(new Vector2(10, 20), effect.GetPosition());

        effect.SetCenterPosition(200, 300);
        // Centring at (200, 300) puts the corner at 128 back on each axis.
        Assert.Equal(new Vector2(72, 172), effect.GetPosition());
        effect.SetZ(-805f);
        Assert.Equal(-805f, go.transform.position.z);
        effect.SetDrawLayer(3);
        Assert.All(parts, p => Assert.Equal(3, p.GetGameObject().GetComponent<MeshRenderer>().sortingOrder));
        effect.SetDrawLayerAsZOrder(true);
        // As z order, the depth is the draw layer minus y: 3 - 172.
        Assert.Equal(3f - 172f, go.transform.position.z);

        effect.SetColor(new Color(0, 0, 0, 0.25f));
        Assert.All(parts, p => Assert.Equal(0.25f, MeshOf(p).colors[0].a));
        // Setting the colour field alone leaves the meshes unchanged. Transform then writes the
        // colour out to every part.
        effect.color = new Color(0, 0, 0, 0.5f);
        Assert.Equal(0.25f, MeshOf(parts[0]).colors[0].a);
        effect.Transform();
        Assert.All(parts, p => Assert.Equal(0.5f, MeshOf(p).colors[3].a));

        effect.SetSizeXY(100, 50);
        Assert.Equal(100f, effect.width);
        Assert.All(parts, p => Assert.Equal(new Vector3(100, -50, 0), MeshOf(p).vertices[2]));

        effect.hidden = true;
        Assert.All(parts, p => Assert.True(p.hidden));
        // Showing the sprite again restores each part to its animation state. The second part
        // stays hidden because the current animation is on the first.
        effect.hidden = false;
        Assert.False(parts[0].hidden);
        Assert.True(parts[1].hidden);

        effect.FreeSprite();
        // Freeing takes effect after a frame, when each part's game object is gone.
        UnityHost.RunFrame();
        Assert.All(parts, p => Assert.True(p.GetGameObject() == null));
    }

    [Fact]
    public void SetMeshVertWritesTheFourCornersIntoTheSharedVertexArray()
    {
        Vector3[] shared = new Vector3[6];
        // mv1 to mv4 are indices into a vertex array shared with other quads, so only entries 2 to
        // 5 are written.
        SpriteQuad quad = new SpriteQuad { mv1 = 2, mv2 = 3, mv3 = 4, mv4 = 5 };
        quad.SetBuffers(shared, new Vector2[6]);

        quad.SetMeshVert(Vector3.zero, Vector3.up, Vector3.one, Vector3.forward);

        Assert.Equal(new[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.up, Vector3.one, Vector3.forward }, shared);
    }

    [Fact]
    public void InGameSheetsArePreloadedAndReleasedBeforeTheNextLevel()
    {
        // Preloading builds the in-game sheets, the buildings sheet among them but not the HUD.
        // Loading the next level releases them after a frame.
        SpriteSet.DoPreloadInGame();
        Assert.NotNull(GameObject.Find("SpriteManager Buildings"));
        Assert.Null(GameObject.Find("SpriteManager Hud"));
        Sprite nest = SpriteSet.InstanciateSprite("nest", true);
        Assert.False(nest.hidden);

        SpriteSet.OnLevelWasLoaded(-1);
        UnityHost.RunFrame();
        Assert.Null(GameObject.Find("SpriteManager Buildings"));
    }
}
