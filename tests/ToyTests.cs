/*
 * Toy tests that touch, move and release fingers on the Main Screen's toys and check what follows
 * over time. They cover bubble growth on the squeezed ball, the touch object on the cloth ball,
 * two-finger touches on a plasma ball built for the test, slime selection, and time-driven
 * texture, rotation and colour effects. Objects that the scene doesn't provide are built inside
 * Engine.Load and wired to private fields through Game.Set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ToyTests
{
    [Fact]
    public void SqueezingTheBallGrowsTheBubblesAwayFromTheFinger()
    {
        using var game = new Game();
        game.Tap("ShopBtn");
        game.Tap("AntistressTab");
        Transform ball = GameObject.Find("Toys/Ball").transform;
        float size = ball.localScale.x;
        game.Down();
        game.Wait(1.5f);
        // Bubble0 sits nearest the default touch point and Bubble2 farthest from it. So the near
        // bubble stays at scale 0 while the far one grows to at least 0.9 and takes the target
        // colour.
        Bubble near = Game.Get<Bubble>("Ball/Bubble0"), far = Game.Get<Bubble>("Ball/Bubble2");
        Assert.Equal(0, near.transform.GetChild(0).localScale.x, 2);
        Assert.True(far.transform.GetChild(0).localScale.x >= 0.9f);
        Assert.True(Game.Distance(Ball.BubbleTargetColor, far.BubbleMesh.material.color) < 0.1f);
        // Holding the finger squeezes the ball to 95 % of its width.
        Assert.Equal(size * 0.95f, ball.localScale.x, 3);
        AudioSource sounds = Game.Get<AudioSource>("SoundManager/Sounds");
        Assert.True(sounds.isPlaying && sounds.clip.name == "Slime");
        game.Wait(0.1f);
        Assert.Null(GameObject.Find("Canvas/Tutor"));
        game.Run("up");
        game.Wait(2);
        // Two seconds after release, the bubbles have shrunk back to 0 and the ball has its full
        // size again.
        Assert.Equal(0, far.transform.GetChild(0).localScale.x, 2);
        Assert.Equal(size, ball.localScale.x, 3);
    }

    [Fact]
    public void PokingTheClothBallMovesItsTouchObjectToTheHit()
    {
        using var game = new Game();
        Transform touchObj = GameObject.Find("TouchObj").transform;
        game.Down();
        game.Wait(0.1f);
        // A touch at the default point hits the sphere straight ahead, at (0, 0, -2).
        Assert.True(new Vector3(0, 0, -2) == touchObj.position);
        game.Run("move 732 960");
        game.Wait(0.5f);
        // The expected hit lies on the same radius-2 sphere, since 1² + 1.732² ≈ 4.
        Assert.True(Vector3.Distance(touchObj.position, new Vector3(1, 0, -1.7320508f)) < 0.01f);
        game.Run("move 10 10");
        game.Wait(0.1f);
        // A touch that misses the ball parks the touch object at z -100.
        Assert.True(new Vector3(0, 0, -100) == touchObj.position);
    }

    [Fact]
    public void TwoFingersOnThePlasmaBallMoveTwoTouchObjectsWithTheirLines()
    {
        using var game = new Game();
        GameObject.Find("Toys").SetActive(false);
        GameObject[] touchObjs = null, lines = null;
        Engine.Load(() =>
        {
            var plasma = new GameObject("Plasma", typeof(SphereCollider), typeof(PlasmaBall)) { layer = 8 };
            // A default SphereCollider has radius 0.5, so scale 4 gives a world radius of 2. That
            // matches the hit points used in the cloth test.
            plasma.transform.localScale = new Vector3(4, 4, 4);
            touchObjs = new[] { new GameObject("Touch0"), new GameObject("Touch1") };
            lines = new[] { new GameObject("Line0"), new GameObject("Line1") };
            Game.Set(plasma.GetComponent<PlasmaBall>(), "touchObjs", touchObjs);
            Game.Set(plasma.GetComponent<PlasmaBall>(), "electroLineObjs", lines);
            Game.Set(plasma.GetComponent<PlasmaBall>(), "touchObj", touchObjs[0]);
        });
        game.Down();
        game.Down(732, 960);
        game.Wait(0.5f);
        Assert.True(Vector3.Distance(touchObjs[0].transform.position, new Vector3(0, 0, -2)) < 0.01f);
        Assert.True(Vector3.Distance(touchObjs[1].transform.position, new Vector3(1, 0, -1.7320508f)) < 0.01f);
        Assert.True(lines.All(l => l.activeSelf));
        // Each line points from its parent toward its touch object. So its local rotation looks
        // along that object's position.
        Assert.True(Quaternion.LookRotation(touchObjs[1].transform.position) == lines[1].transform.localRotation);
        game.Run("up");
        game.Wait(0.1f);
        Assert.True(lines.All(l => !l.activeSelf));
        // Releasing hides both lines and parks the second touch object at z -100.
        Assert.True(new Vector3(0, 0, -100) == touchObjs[1].transform.position);
        game.Down();
        game.Wait(0.1f);
        // A single finger afterwards shows only the first line.
        Assert.True(lines[0].activeSelf && !lines[1].activeSelf);
    }

    [Fact]
    public void ChoosingTheSlimeShowsItPlaysItsMusicAndAppliesItsSkin()
    {
        using var game = new Game();
        game.Tap("ShopBtn");
        game.Tap("SlimeTab");
        Assert.NotNull(GameObject.Find("Toys/Slime"));
        Assert.Null(GameObject.Find("Toys/PhysicsBall"));
        AudioSource music = Game.Get<AudioSource>("SoundManager/Music");
        Assert.True(music.isPlaying && music.clip.name == "SlimesMusic");
        Assert.Equal("Slime0", Game.Get<MeshRenderer>("Toys/Slime").sharedMaterial.name);
        Assert.Equal(3, VectorGridCustomization.instance.ExplosiveForce);
        // Choosing the slime applies its first preset: material Slime0, force 3 and radius 0.3.
        Assert.Equal(0.3f, VectorGridCustomization.instance.ForceRadius);
        var buttons = (System.Collections.Generic.Dictionary<string, bool>)Game.Get(Game.Get<Animator>("Canvas/Buttons"), "bools");
        game.Down();
        game.Wait(0.2f);
        Assert.True(buttons["ToDown"]);
        game.Run("up");
        game.Wait(1.2f);
        Assert.False(buttons["ToDown"]);
    }

    [Fact]
    public void EffectsScrollTurnAndPulse()
    {
        using var game = new Game();
        MeshRenderer plasma = null;
        Transform showcase = null;
        Engine.Load(() =>
        {
            plasma = new GameObject("PlasmaTexture", typeof(MeshRenderer), typeof(PlasmaTexture)).GetComponent<MeshRenderer>();
            plasma.sharedMaterial = new Material();
            // The scroll values form the offset grid, and the offset is expected to step through
            // it every half second.
            Game.Set(plasma.GetComponent<PlasmaTexture>(), "scrollValue", new[] { 0f, 0.5f });
            showcase = new GameObject("Showcase", typeof(MaterialShowcaseRotationScript)).transform;
            showcase.GetComponent<MaterialShowcaseRotationScript>().localRotationVelocityEuler = new Vector3(0, 90, 0);
        });
        var offsets = new System.Collections.Generic.List<Vector2>();
        game.Wait(0.25f);
        for (int i = 0; i < 4; i++)
        {
            // Samples are taken 0.25, 0.75, 1.25 and 1.75 s after the objects are built, giving
            // (0,0), (0,0.5), (0.5,0) and (0.5,0.5).
            offsets.Add(plasma.material.GetTextureOffset("_MainTex"));
            game.Wait(0.5f);
        }
        Assert.Equal(new[] { (0f, 0f), (0f, 0.5f), (0.5f, 0f), (0.5f, 0.5f) }, offsets.Select(o => (o.x, o.y)));
        // At 90° per second for 0.25 + 4 × 0.5 = 2.25 s, the showcase turns 202.5°.
        Assert.True(Quaternion.Euler(0, 202.5f, 0) == showcase.localRotation);

        game.Tap("ShopBtn");
        game.Tap("AntistressTab");
        Material grid = Game.Get<MeshRenderer>("Toys/Ball/Grid").material;
        BallCustomizationParameters preset = ((BallCustomizationParameters[])Game.Get(BallCustomization.instance, "BallCustomizationParameters"))[0];
        // Both start at 1 so that any real distance lowers them. toStartAfter only counts frames
        // after the finish colour has been reached.
        float toFinish = 1, toStartAfter = 1;
        for (int i = 0; i < 600; i++)
        {
            game.Wait(1 / 60f);
            toFinish = System.Math.Min(toFinish, Game.Distance(grid.color, preset.GridColor_finish));
            if (toFinish < 0.001f) toStartAfter = System.Math.Min(toStartAfter, Game.Distance(grid.color, preset.GridColor_start));
        }
        // Within 600 frames (10 s), the grid colour must reach the preset's finish colour and then
        // come back to its start colour.
        Assert.True(toFinish < 0.001f && toStartAfter < 0.001f);
    }
}
