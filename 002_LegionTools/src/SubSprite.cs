using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One part of a Sprite: a GameObject with a quad mesh showing the current frame of one of its
/// animations. Positions are in screen pixels from the top-left corner, y down; the GameObject sits
/// at (x, -y, z).
/// </summary>
public class SubSprite
{
    public delegate void AnimCompleteDelegate();

    public SpriteInfo Infos { get; private set; }
    public SpriteManager manager { get; private set; }
    public GameObject client { get; private set; }
    public Transform clientTransform { get { return client.transform; } }
    /// <summary>
    /// The sprite-set name of this sprite.
    /// </summary>
    public string Name { get { return Infos.Name; } }
    public float width { get { return size.x; } }
    public float height { get { return size.y; } }
    public bool hidden
    {
        get { return !meshRenderer.enabled; }
        set { meshRenderer.enabled = !value; }
    }
    /// <summary>
    /// Positions refer to the top-left corner, so the reference point has no offset.
    /// </summary>
    public Vector2 ReferencePointOffset { get { return Vector2.zero; } }
    public bool IsLooping { get; private set; }
    public string CurrentAnimPlayed { get { return currentAnim.name; } }
    /// <summary>
    /// The id of the frame shown, in the current animation.
    /// </summary>
    public int CurrentFrame { get { return currentInfo.Spriteoids.IndexOf(spriteoid); } }
    /// <summary>
    /// Vertex colour; shown on the next Transform() or SetColor.
    /// </summary>
    public Color color = Color.white;
    /// <summary>
    /// Shown on the next Transform() or SetDrawLayer.
    /// </summary>
    public int drawLayer;
    public Spriteoid CurrentSpriteoid
    {
        get { return spriteoid; }
        set
        {
            spriteoid = value;
            uvDimensions = value.size;
        }
    }
    /// <summary>
    /// UV size of the quad, from the current frame's corner.
    /// </summary>
    public Vector2 uvDimensions
    {
        get { return uvSize; }
        set
        {
            uvSize = value;
            quad.UVs[quad.uv1] = spriteoid.corner + Vector2.up * value.y;
            quad.UVs[quad.uv2] = spriteoid.corner;
            quad.UVs[quad.uv3] = spriteoid.corner + Vector2.right * value.x;
            quad.UVs[quad.uv4] = spriteoid.corner + value;
            mesh.uv = quad.UVs;
        }
    }

    private Mesh mesh;
    private MeshRenderer meshRenderer;
    private SpriteQuad quad = new SpriteQuad();
    private Dictionary<string, UVAnimation> animations = new Dictionary<string, UVAnimation>();
    private UVAnimation currentAnim;
    private AnimationInfo currentInfo;
    private Spriteoid spriteoid;
    private Vector2 uvSize;
    private Vector2 size;
    private Vector2 position;
    private bool localPosition;
    private float z;
    private bool drawLayerAsZOrder;
    private bool playing;
    private int loopCount;
    private float frameTime;
    private float pauseTime;
    private AnimCompleteDelegate animCompleteDelegate;

    /// <summary>
    /// Makes the GameObject showing the first frame of the part's default animation, not playing.
    /// </summary>
    public SubSprite(SpriteInfo infos, SpriteManager manager)
    {
        Infos = infos;
        this.manager = manager;
        client = new GameObject(infos.Name);
        mesh = client.AddComponent<MeshFilter>().mesh;
        meshRenderer = client.AddComponent<MeshRenderer>();
        meshRenderer.sharedMaterial = manager.material;
        quad.subSprite = this;
        quad.mv2 = quad.uv2 = 1;
        quad.mv3 = quad.uv3 = 2;
        quad.mv4 = quad.uv4 = 3;
        quad.SetBuffers(new Vector3[4], new Vector2[4]);
        mesh.triangles = new int[] { 0, 3, 1, 3, 2, 1 };
        foreach (AnimationInfo anim in infos.Animations.Values)
        {
            animations[anim.Name] = new UVAnimation(this, anim);
        }
        currentInfo = infos.DefaultAnim;
        currentAnim = animations[currentInfo.Name];
        CurrentSpriteoid = currentInfo.Spriteoids[0];
        size = spriteoid.spriteSize;
        manager.Add(this);
        Transform();
    }

    public string GetName()
    {
        return Name;
    }

    public void FreeSprite()
    {
        manager.Remove(this);
        Object.Destroy(client);
    }

    public GameObject GetGameObject()
    {
        return client;
    }

    /// <summary>
    /// Pushes position, Z, draw layer, size and colour to the GameObject and its mesh.
    /// </summary>
    public void Transform()
    {
        Vector3 clientPosition = new Vector3(position.x, -position.y, z);
        if (drawLayerAsZOrder)
        {
            clientPosition.z = drawLayer + clientPosition.y;
        }
        if (localPosition)
        {
            clientTransform.localPosition = clientPosition;
        }
        else
        {
            clientTransform.position = clientPosition;
        }
        meshRenderer.sortingOrder = drawLayer;
        quad.SetMeshVert(Vector3.zero, new Vector3(0, -size.y, 0), new Vector3(size.x, -size.y, 0), new Vector3(size.x, 0, 0));
        mesh.vertices = quad.meshVerts;
        mesh.RecalculateBounds();
        mesh.colors = new Color[] { color, color, color, color };
    }

    public void SetDrawLayer(int v)
    {
        drawLayer = v;
        Transform();
    }

    /// <summary>
    /// When on, the GameObject's z is the draw layer plus its y.
    /// </summary>
    public void SetDrawLayerAsZOrder(bool value)
    {
        drawLayerAsZOrder = value;
        Transform();
    }

    public Vector2 GetPosition()
    {
        return position;
    }

    /// <summary>
    /// The offset applies on a 3:2 screen only.
    /// </summary>
    public void SetPosition(float x, float y, Vector2 offset3_2)
    {
        bool is3_2 = Mathf.Abs((float)Screen.width / Screen.height - 1.5f) < 0.01f;
        SetPosition(is3_2 ? new Vector2(x, y) + offset3_2 : new Vector2(x, y));
    }

    public void SetPosition(float x, float y)
    {
        SetPosition(new Vector2(x, y));
    }

    /// <summary>
    /// With debugWarning, a position between pixels (a blurred sprite) logs a warning.
    /// </summary>
    public void SetPosition(Vector2 pos, bool debugWarning)
    {
        Place(pos, debugWarning, false);
    }

    public void SetPosition(Vector2 pos)
    {
        Place(pos, false, false);
    }

    public Vector2 GetCenterPosition()
    {
        return position + size * 0.5f;
    }

    public void SetCenterPosition(float x, float y)
    {
        SetCenterPosition(new Vector2(x, y));
    }

    public void SetCenterPosition(Vector2 pos)
    {
        SetPosition(pos - size * 0.5f);
    }

    public void SetLocalPosition(Vector2 pos, bool debugWarning)
    {
        Place(pos, debugWarning, true);
    }

    public void SetLocalPosition(Vector2 pos)
    {
        Place(pos, false, true);
    }

    private void Place(Vector2 pos, bool debugWarning, bool local)
    {
        if (debugWarning && (pos.x != Mathf.Floor(pos.x) || pos.y != Mathf.Floor(pos.y)))
        {
            Debug.LogWarning("Sprite " + Name + " placed between pixels at " + pos + ": it will look blurred.");
        }
        position = pos;
        localPosition = local;
        Transform();
    }

    public float GetZ()
    {
        return z;
    }

    public void SetZ(float z)
    {
        this.z = z;
        Transform();
    }

    public void SetSizeXY(float width, float height)
    {
        size = new Vector2(width, height);
        Transform();
    }

    public void SetColor(Color c)
    {
        color = c;
        Transform();
    }

    /// <summary>
    /// Called once when an animation played without looping ends; null for none.
    /// </summary>
    public void SetAnimCompleteDelegate(AnimCompleteDelegate del)
    {
        animCompleteDelegate = del;
    }

    /// <summary>
    /// Plays from the first frame; an animation already playing keeps its frame and takes the new loop setting.
    /// </summary>
    public void PlayAnim(string name, bool loop)
    {
        IsLooping = loop;
        if (!IsAnimPlaying(name))
        {
            Begin(name);
            currentAnim.Reset();
            NextFrame();
        }
    }

    /// <summary>
    /// Plays from a random frame, looping as its data says.
    /// </summary>
    public void PlayAnimRandom(string name)
    {
        if (!IsAnimPlaying(name))
        {
            Begin(name);
            IsLooping = currentInfo.Loop;
            currentAnim.ResetRandom();
            NextFrame();
        }
    }

    private void Begin(string name)
    {
        currentAnim = animations[name];
        currentInfo = Infos.Animations[name];
        currentAnim.loopReverse = currentInfo.LoopReverse;
        playing = true;
        loopCount = 0;
        frameTime = 0f;
        pauseTime = 0f;
    }

    public void StopAnim()
    {
        playing = false;
    }

    public bool IsAnimPlaying(string name)
    {
        return playing && currentAnim.name == name;
    }

    /// <summary>
    /// 0 on the first frame, 1 on the last.
    /// </summary>
    public float GetAnimRatio()
    {
        int count = currentAnim.GetFrameCount();
        return count > 1 ? CurrentFrame / (float)(count - 1) : 1f;
    }

    public void SetAnimRatio(float Ratio)
    {
        currentAnim.SetCurrentFrameID(Mathf.RoundToInt(Ratio * (currentAnim.GetFrameCount() - 1)));
        frameTime = 0f;
        NextFrame();
    }

    public int GetLoopCount()
    {
        return loopCount;
    }

    /// <summary>
    /// Called by the manager each frame: shows a new frame each time the frame duration has passed,
    /// after any hold on the pause frame.
    /// </summary>
    public void StepAnim(float deltaTime)
    {
        if (!playing)
        {
            return;
        }
        if (pauseTime > 0f)
        {
            pauseTime -= deltaTime;
            return;
        }
        frameTime += deltaTime;
        while (playing && pauseTime <= 0f && currentAnim.frameDuration > 0f && frameTime >= currentAnim.frameDuration)
        {
            frameTime -= currentAnim.frameDuration;
            NextFrame();
        }
    }

    private void NextFrame()
    {
        Spriteoid next;
        bool ended = false;
        if (!currentAnim.GetNextFrame(out next))
        {
            if (IsLooping)
            {
                loopCount++;
                currentAnim.Reset();
                currentAnim.GetNextFrame(out next);
            }
            else
            {
                playing = false;
                ended = true;
            }
        }
        CurrentSpriteoid = next;
        if (playing && CurrentFrame == currentAnim.pauseFrame)
        {
            pauseTime = Random.Range(currentAnim.minPauseDelay, currentAnim.maxPauseDelay + 1) / 1000f;
        }
        if (ended && animCompleteDelegate != null)
        {
            animCompleteDelegate();
        }
    }
}
