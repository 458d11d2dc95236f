/*
 * Exercises single game components apart from any scene. Each test builds a few GameObjects, adds
 * one component, then advances simulated frames with Host.Step or Host.Run, sometimes feeding
 * Input first. It then checks transforms, material colours, engine settings or shown labels. Every
 * test begins with NewCamera or Host.Reset, because objects, physics overlaps and GUI labels live
 * in static engine state that the tests share. Click and Part are small builders for the input and
 * mesh cases.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Components the game's scenes don't use, run on objects as the engine would.
public class ComponentTests
{
    static readonly Vector3 center = new Vector3(384f, 512f, 0f);

    /// <summary>
    /// Moves the mouse to center with the button down or up and runs one frame, so the component
    /// sees the press or release in that frame.
    /// </summary>
    static void Click(bool pressed) { Input.SetMouse(center, pressed); Host.Step(); }

    [Fact]
    public void ButtonShrinksWhilePressedAndColoursStars()
    {
        NewCamera();
        GameObject button = new GameObject("Btn");
        button.transform.localScale = new Vector3(2f, 2f, 2f);
        for (int i = 0; i < 3; i++) new GameObject("Star" + i).AddComponent<MeshRenderer>().transform.parent = button.transform;
        ButtonAnimation3DCs anim = button.AddComponent<ButtonAnimation3DCs>();
        Click(true);
        // While held, the button sits at 0.8 of its starting scale, 2 × 0.8 = 1.6 on each axis,
        // and it returns to 2 on release.
        Assert.Equal(new Vector3(1.6f, 1.6f, 1.6f), button.transform.localScale);
        Assert.True(anim._boolanimation);
        Click(false);
        Assert.Equal(new Vector3(2f, 2f, 2f), button.transform.localScale);
        // setScale replaces the scale the button returns to, so ResetScale now gives one instead
        // of the starting 2.
        anim.setScale(Vector3.one);
        anim.ResetScale();
        Assert.Equal(Vector3.one, button.transform.localScale);
        // With a count of two, the first two star children turn white and the third black, in
        // child order.
        anim.setStarCount(2);
        Assert.Equal(new[] { Color.white, Color.white, Color.black }, Enumerable.Range(0, 3).Select(i => button.transform.GetChild(i).renderer.material.color));
    }

    [Fact]
    public void ButtonColoursWhilePressedAndScrollsIn()
    {
        NewCamera();
        GameObject button = new GameObject("ColorBtn");
        new GameObject("Label").AddComponent<TextMesh>().transform.parent = button.transform;
        button.AddComponent<MeshRenderer>();
        button.AddComponent<ButtonColorAnimation>();
        TextMesh label = button.transform.GetChild(0).GetComponent<TextMesh>();
        Click(true);
        // Held, the button's material drops to alpha 0.8 and its child label turns
        // half-transparent green; release restores alpha 1 and a white label.
        Assert.Equal(0.8f, button.renderer.material.color.a);
        Assert.Equal(new Color(0f, 1f, 0f, 0.5f), label.color);
        Click(false);
        Assert.Equal(1f, button.renderer.material.color.a);
        Assert.Equal(Color.white, label.color);
        GameObject scroller = new GameObject("Scroller");
        // The scroller stays inactive until its flag is set, so each SetActive(true) starts the
        // scroll-in with the flag already on.
        scroller.SetActive(false);
        scroller.AddComponent<MeshRenderer>();
        scroller.AddComponent<ButtonColorAnimation>().mb_scrollingAnimation = true;
        // Each of three showings starts again at -4.74 + 0.2 = -4.54 and reaches -2.05 × 1.08 =
        // -2.214 after one second, so hiding and showing repeats the slide rather than resuming
        // it.
        for (int shown = 0; shown < 3; shown++)
        {
            scroller.SetActive(true);
            Assert.Equal(-4.74f + 0.2f, scroller.transform.position.x, 4);
            Host.Run(1f);
            Assert.Equal(-2.05f * 1.08f, scroller.transform.position.x, 4);
            scroller.SetActive(false);
        }
    }

    [Fact]
    public void ScreenFittingScalesByAspect()
    {
        GameObject cam = NewCamera();
        Screen.width = 640;
        Screen.height = 1136;
        // m compares the 640×1136 screen's aspect with 3:4: 0.5634 / 0.75 ≈ 0.7512, so 5 / m ≈
        // 6.656 and 1 / m ≈ 1.331 below.
        float m = 640f / 1136f / 0.75f;
        Camera other = new GameObject("BgCamera").AddComponent<Camera>();
        GameObject up = new GameObject("Up"), down = new GameObject("Down"), tile = new GameObject("Tile");
        up.transform.position = new Vector3(0f, 3f, 0f);
        down.transform.position = new Vector3(0f, -3f, 0f);
        tile.AddComponent<MeshRenderer>();
        ScreenAdjust fit = new GameObject("Fit").AddComponent<ScreenAdjust>();
        // The array holds an extra camera and a null entry, and the step still has to finish with
        // both in it.
        fit._CameraArray = new Camera[] { other, null };
        fit._GameObjectArrayUp = new[] { up };
        fit._GameObjectArrayDown = new[] { down };
        fit._GameObjectArrayCenter = fit._GameObjectScaleCenter = new GameObject[0];
        fit._GameObjectScaleYAndSetTile = new[] { tile };
        Host.Step();
        Assert.Equal(5f / m, cam.GetComponent<Camera>().orthographicSize, 4);
        // Objects pinned to the top and bottom follow the taller view: ±(6.656 − 2) ≈ ±4.656.
        Assert.Equal(5f / m - 2f, up.transform.position.y, 4);
        Assert.Equal(-5f / m + 2f, down.transform.position.y, 4);
        Assert.Equal(1f / m, tile.transform.localScale.y, 4);
        Assert.Equal(1f / m, tile.renderer.material.mainTextureScale.y, 4);

        GameObject portrait = new GameObject("Portrait");
        portrait.transform.position = new Vector3(0f, 2f, 0f);
        // Portrait gets a step at 640×1136 before the screen switches to 1136×640 for wide; it
        // ends at 0.75 of its y scale and height, 2 × 0.75 = 1.5.
        portrait.AddComponent<AdjustSizeCs3x4>().mb_setposition = true;
        Host.Step();
        Screen.width = 1136;
        Screen.height = 640;
        GameObject wide = new GameObject("Wide");
        wide.transform.position = new Vector3(2f, 0f, 0f);
        ButtonAnimation3DCs button = wide.AddComponent<ButtonAnimation3DCs>();
        wide.AddComponent<iOS_AdjustSize>();
        Host.Step();
        Assert.Equal(new Vector3(1f, 0.75f, 1f), portrait.transform.localScale);
        Assert.Equal(1.5f, portrait.transform.position.y, 4);
        // At 1136×640, wide keeps scale one and x = 2, and the button on it remembers that same
        // scale as its original.
        Assert.Equal(Vector3.one, wide.transform.localScale);
        Assert.Equal(2f, wide.transform.position.x);
        Assert.Equal(wide.transform.localScale, button.mv3_OriginalScale);
    }

    [Fact]
    public void FadeInRaisesAlphaAndFollowsCamera()
    {
        NewCamera(2f);
        GameObject text = new GameObject("Fade"), sprite = new GameObject("Sprite"), plain = new GameObject("Plain");
        text.AddComponent<MeshRenderer>();
        plain.AddComponent<MeshRenderer>();
        SpriteRenderer spriteRenderer = sprite.AddComponent<SpriteRenderer>();
        // Text and sprite get their flags while inactive and are switched on afterwards, so each
        // fade starts with its flag set; plain is added while active and has no flag.
        text.SetActive(false);
        sprite.SetActive(false);
        text.AddComponent<FadeIn>().mb_isTxt = true;
        sprite.AddComponent<FadeIn>().mb_isSprite = true;
        text.SetActive(true);
        sprite.SetActive(true);
        plain.AddComponent<FadeIn>();
        // After 1.5 s both fades are near alpha 0.5, checked to one decimal, and after 3.5 s the
        // text is above 0.95.
        Host.Run(1.5f);
        Assert.Equal(0.5f, text.renderer.material.color.a, 1);
        Assert.Equal(0.5f, spriteRenderer.color.a, 1);
        Assert.Equal(2f, text.transform.position.x);
        Assert.True(plain.transform.position.y > 1f);
        Host.Run(2f);
        Assert.True(text.renderer.material.color.a > 0.95f);
    }

    [Fact]
    public void DestroyAfterTimeRemovesObject()
    {
        Host.Reset();
        GameObject go = new GameObject("Temp");
        go.SetActive(false);
        // The one-second life is set while the object is inactive, so the value is in place when
        // it turns on; the object is still there at 0.9 s and gone by 1.1 s.
        go.AddComponent<DestroyAfterTime>()._LifeTime = 1f;
        go.SetActive(true);
        Host.Run(0.9f);
        Assert.True(go);
        Host.Run(0.2f);
        Assert.False(go);
    }

    [Fact]
    public void FpsSetsRateAndShowsMeasuredFrames()
    {
        Host.Reset();
        new GameObject("FPS").AddComponent<FPS>();
        Host.Run(1.1f);
        Assert.Equal(50, Application.targetFrameRate);
        Assert.Equal("50", Host.GuiLabels.Single());
    }

    /// <summary>
    /// Makes a child at local x holding a one-triangle mesh of three vertices and a renderer with
    /// the given materials.
    /// </summary>
    static GameObject Part(Transform parent, float x, params Material[] materials)
    {
        GameObject part = new GameObject("Part");
        part.transform.parent = parent;
        part.transform.localPosition = new Vector3(x, 0f, 0f);
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
        mesh.triangles = new[] { 0, 1, 2 };
        part.AddComponent<MeshFilter>().mesh = mesh;
        part.AddComponent<MeshRenderer>().sharedMaterials = materials;
        return part;
    }

    [Fact]
    public void CombineChildrenMergesBySharedMaterial()
    {
        Host.Reset();
        Material shared = new Material("Shared"), other = new Material("Other");
        GameObject one = new GameObject("One");
        one.transform.position = new Vector3(1f, 0f, 0f);
        GameObject a = Part(one.transform, 0f, shared), b = Part(one.transform, 2f, shared);
        one.AddComponent<CombineChildren>();
        GameObject two = new GameObject("Two");
        Part(two.transform, 0f, shared);
        Part(two.transform, 1f, other);
        two.AddComponent<CombineChildren>();
        Host.Step();
        Mesh merged = one.GetComponent<MeshFilter>().mesh;
        // One's two parts share a material, so they merge into One's own filter. The second part's
        // triangle is offset by three vertices, giving 3, 4, 5. Its first vertex lands at (2, 0,
        // 0), its local x under One rather than its world x of 3.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, merged.triangles);
        Assert.Equal(new Vector3(2f, 0f, 0f), merged.vertices[3]);
        Assert.Same(shared, one.renderer.material);
        // The parts' own renderers are switched off after merging.
        Assert.False(a.renderer.enabled || b.renderer.enabled);
        // Two's parts use different materials, so each material gets its own child named "Combined
        // mesh", holding the three vertices of its one part.
        Transform[] combined = Enumerable.Range(0, two.transform.childCount).Select(two.transform.GetChild).Where(t => t.name == "Combined mesh").ToArray();
        Assert.Equal(new[] { "Other", "Shared" }, combined.Select(t => t.renderer.material.name).OrderBy(n => n));
        Assert.All(combined, t => Assert.Equal(3, t.GetComponent<MeshFilter>().mesh.vertices.Length));
    }

    [Fact]
    public void BulletMovesEachFixedStepAndExpires()
    {
        Host.Reset();
        GameObject bullet = new GameObject("Bullet");
        bullet.AddComponent<BulletController>();
        while (bullet.transform.position.z == 0f) Host.Step();
        // Frames run until the bullet first moves; that first move is 10 along z.
        Assert.Equal(10f, bullet.transform.position.z);
        float z = bullet.transform.position.z;
        // 0.1 s adds 50, five moves of 10, one per 0.02 s fixed step.
        Host.Run(0.1f);
        Assert.Equal(z + 50f, bullet.transform.position.z, 3);
        // The bullet is still alive 0.9 s after its first move and gone 0.2 s later.
        Host.Run(0.8f);
        Assert.True(bullet);
        Host.Run(0.2f);
        Assert.False(bullet);
    }

    [Fact]
    public void ProjectileSpeedAimsAndReturnsLaunchSpeed()
    {
        Host.Reset();
        Transform shooter = new GameObject("Shooter").transform;
        // For a target 10 away at 45°, range = v² · sin 90° / g, so v = √(10 × 9.81) ≈ 9.905. The
        // shooter is turned up the 45° line, forward (0.7071, 0.7071, 0).
        float speed = ProjectileVelocity.projectile_speed(new Vector3(10f, 0f, 0f), shooter, 45f);
        Assert.Equal(Mathf.Sqrt(10f * 9.81f), speed, 3);
        Assert.Equal(new Vector3(0.7071f, 0.7071f, 0f), shooter.forward);
    }

    [Fact]
    public void RigidBodyDrivesWhileGroundedAndJumps()
    {
        Host.Reset();
        GameObject ground = new GameObject("Ground");
        // The ground box spans y from −1.5 to −0.5 and 100 units in x and z.
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
        ground.transform.position = new Vector3(0f, -1f, 0f);
        GameObject body = new GameObject("Body");
        body.AddComponent<RigidBodyTest>();
        Rigidbody rb = body.GetComponent<Rigidbody>();
        // RigidBodyTest adds its own Rigidbody and CapsuleCollider, which the test reads back.
        Assert.NotNull(body.GetComponent<CapsuleCollider>());
        Host.Run(0.2f);
        // While grounded, the body drives forward at 10 along z.
        Assert.Equal(10f, rb.velocity.z, 3);
        Input.SetJump(true);
        Host.Step(2);
        // Two steps after the jump key, the upward speed is √(2 · 2 · 10) ≈ 6.325 less one 0.02 s
        // step of 10, about 6.125.
        Assert.Equal(Mathf.Sqrt(2f * 2f * 10f) - 10f * 0.02f, rb.velocity.y, 3);
    }
}
