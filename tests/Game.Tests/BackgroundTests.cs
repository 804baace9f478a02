using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BackgroundTests
{
    public BackgroundTests()
    {
        UnityHost.Reset();
        SpriteSet.Init();
        PlayerScenes.Register(string.Empty);
    }

    /// <summary>Keeps the decor quads of the frame they live in (the baker destroys them at its end).</summary>
    private class DecorProbe : MonoBehaviour
    {
        public MeshFilter[] quads;
        public Vector3[] positions;
        public Material[] materials;

        private void LateUpdate()
        {
            GameObject container = GameObject.Find("DecorContainer");
            if (container != null)
            {
                quads = container.GetComponentsInChildren<MeshFilter>();
                positions = quads.Select(q => q.transform.position).ToArray();
                materials = quads.Select(q => q.renderer.sharedMaterial).ToArray();
            }
        }
    }

    private static int Count(string name)
    {
        return UnityHost.Objects().Count(o => o.name == name);
    }

    [Fact]
    public void TheLevelsDecorIsBakedIntoTheBackgroundThenTheInGameSpritesPreload()
    {
        // As the loading screen does: the level scene, then its decor.
        Application.LoadLevelAdditive(PlayerScenes.Level);
        DecorProbe probe = new GameObject("Probe").AddComponent<DecorProbe>();
        UnityHost.RunFrame();
        LevelElementFactory.LoadDecor(1);
        Assert.True(UnityHost.RunUntil(() => GameObject.Find("SpriteManager Buildings") != null, 10));

        // One quad per piece of decor, drawn in layer order, on the decor layer, from one material for their sheet.
        Assert.Equal(4, probe.quads.Length);
        Assert.All(probe.quads, q => Assert.Equal(LayerMask.NameToLayer("BackgroundAndDecor"), q.gameObject.layer));
        Assert.Equal(new[] { new Vector3(820, -180, 0), new Vector3(620, -410, -0.1f), new Vector3(96, -120, -0.2f), new Vector3(300, -520, -0.3f) },
            probe.positions);
        Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(0, -256, 0), new Vector3(192, -256, 0), new Vector3(192, 0, 0) }, probe.quads[2].sharedMesh.vertices);
        Assert.Equal("Decor", probe.materials[0].name);
        Assert.All(probe.materials, m => Assert.Same(probe.materials[0], m));

        // The four render targets of a HiDef screen are rendered; on Android each background gets the pixels in a texture of its own.
        Assert.Equal(new[] { "Render CameraRT1(Clone)", "Render CameraRT2(Clone)", "Render CameraRT3(Clone)", "Render CameraRT4(Clone)" },
            UnityHost.Recorded.Where(r => r.StartsWith("Render")).ToArray());
        // The eclipse darkens the very materials that were baked.
        object eclipsed = typeof(EclipseHandler).GetField("materials", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EclipseHandler.Instance());
        for (int i = 1; i <= 4; i++)
        {
            Material material = GameObject.Find("BackgroundRT" + i + "(Clone)").renderer.sharedMaterial;
            Assert.Equal(TextureFormat.RGB24, ((Texture2D)material.mainTexture).format);
            Assert.Contains(material, (List<Material>)eclipsed);
            Assert.Equal(0, Count("CameraRT" + i + "(Clone)"));
        }
        Assert.Equal(0, Count("DecorContainer"));
        Assert.Equal(0, Count("Background"));
        Assert.Equal(0, Count("BackgroundBaker"));
    }

    [Fact]
    public void AScreenFittedQuadFollowsTheScreenAndKeepsOneBlackBorder()
    {
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(100, -50, -10);
        // Built inactive so that its settings are in place before Awake, as in a scene.
        GameObject go = new GameObject("Quad");
        go.SetActive(false);
        go.AddComponent<MeshRenderer>();
        go.transform.position = new Vector3(0, -1, 5);
        RectangleScript quad = go.AddComponent<RectangleScript>();
        quad.camera = camera;
        quad.area = new Rect(0, -1, 1, 1);
        quad.hideAboveRatio = 1.4f;
        quad.NeedRepos = true;
        quad.AddInGameBlackPadding = true;
        go.SetActive(true);
        UnityHost.RunFrame();

        Assert.Equal(new Vector3(1, 0, 0), go.GetComponent<MeshFilter>().mesh.vertices[0]);
        Assert.True(go.renderer.enabled);
        Assert.Equal(new Vector3(1024, 768, 1), go.transform.localScale);
        Assert.Equal(new Vector3(100 - 1024 / 3f, -50 - 768, 5), go.transform.position);
        Assert.Equal(1, Count("BlackBorder(Clone)"));

        // A 3:2 screen is above the quad's ratio: hidden, fitted again, still one border.
        UnityHost.SetScreen(960, 640, 132);
        UnityHost.RunFrames(2);
        Assert.False(go.renderer.enabled);
        Assert.Equal(new Vector3(960, 640, 1), go.transform.localScale);
        Assert.Equal(1, Count("BlackBorder(Clone)"));
    }

    [Fact]
    public void OnA3By2ScreenTheCinematicSkipButtonMovesAndItsColliderMovesBack()
    {
        UnityHost.SetScreen(960, 640, 132);
        GameObject button = new GameObject("Skip");
        button.AddComponent<BoxCollider>();
        button.AddComponent<CinematicSkip>().iPhoneOffset = new Vector3(30, -10, 0);
        UnityHost.RunFrame();

        Assert.Equal(new Vector3(30, -10, 0), button.transform.position);
        Assert.Equal(new Vector3(-70, 18, 0), ((BoxCollider)button.collider).center);
    }
}
