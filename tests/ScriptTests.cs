/*
 * Checks each sample script by building small scenes the way the example does, then asserting on
 * colours, velocities, floor paints and console lines. xUnit makes a new ScriptTests for every
 * fact, so each one gets its own console capture, assets, main camera and floor. The scene list,
 * Resources, the coroutine list and the AudioManager instance are static, though, and carry over
 * between facts. That is why parallel runs are off, why the newest effect is read as the last
 * scene entry, and why paint assertions look only at this test's floor.
 */
using System;
using System.IO;
using System.Linq;
using Es.InkPainter;
using Es.InkPainter.Sample;
using UnityEngine;
using Xunit;

// The engine stand-in keeps the scene and the console in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test for each thing the scripts do, then the rules under them; each scene is built as the example builds it.
/// </summary>
public class ScriptTests
{
    /// <summary>
    /// A new writer per test, so console assertions see only what this test wrote; the constructor
    /// itself writes nothing, which the no-sound blend test relies on.
    /// </summary>
    readonly StringWriter console = new();
    readonly InkCanvas floor;

    public ScriptTests()
    {
        Console.SetOut(console);
        Scene.PlaceAssets();
        // Each test adds another MainCamera. Camera.main takes the first, but all sit at (0, 10,
        // -10), the position the panel sound assertion expects.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 10, -10);
        floor = Scene.Floor();
    }

    /// <summary>
    /// Sums the four channel differences, so float rounding in sums such as (0.2 + 0.6) / 2 still
    /// counts as equal.
    /// </summary>
    static void Near(Color expected, Color actual) =>
        Assert.True(Math.Abs(expected.r - actual.r) + Math.Abs(expected.g - actual.g) + Math.Abs(expected.b - actual.b) + Math.Abs(expected.a - actual.a) < 1e-4, $"{actual} is not {expected}");

    [Fact]
    public void ColorPanelColoursTheBallAndPlaysAtTheMainCamera()
    {
        var white = Scene.Ball("white", Color.white);
        var blue = Scene.Ball("blue", new Color(0, 0, 1));
        var panel = Scene.Make("panel", "ColorPanel", new Color(1, 0, 0));
        Scene.Touch(white, panel);
        Scene.Touch(blue, panel);
        // White touches the red panel and takes red outright; blue blends with the panel to (0.5,
        // 0, 0.5).
        Near(new Color(1, 0, 0), white.brush.Color);
        Near(new Color(0.5f, 0, 0.5f), blue.GetComponent<Renderer>().material.color);
        Assert.Contains("Play btn_color at Vector3 { x = 0, y = 10, z = -10 }, volume 1", console.ToString());
    }

    [Fact]
    public void BallsMeetingBlendBothWithoutSound()
    {
        var red = Scene.Ball("red", new Color(1, 0, 0));
        var blue = Scene.Ball("blue", new Color(0, 0, 1));
        // Red meets blue first and becomes (0.5, 0, 0.5). Blue then meets that already blended
        // red, giving (0.25, 0, 0.75), so the order of the two touches matters.
        Scene.Touch(red, blue.gameObject);
        Scene.Touch(blue, red.gameObject);
        Near(new Color(0.5f, 0, 0.5f), red.GetComponent<Renderer>().material.color);
        Near(new Color(0.25f, 0, 0.75f), blue.brush.Color);
        Assert.Empty(console.ToString());
    }

    [Fact]
    public void ColorMixingTurnsThreeMidpointsIntoFullColours()
    {
        var (red, yellow, green, cyan, blue) = (new Color(1, 0, 0), new Color(1, 1, 0), new Color(0, 1, 0), new Color(0, 1, 1), new Color(0, 0, 1));
        // A plain average of red and green would give (0.5, 0.5, 0), but full yellow is expected,
        // and likewise full green and full cyan for the other pairs. The partner is only a tagged,
        // coloured object, so its colour can come only from its renderer.
        foreach (var (c1, c2, mixed) in new[] { (red, green, yellow), (yellow, cyan, green), (green, blue, cyan) })
        {
            var ball = Scene.Ball("ball", c1);
            Scene.Touch(ball, Scene.Make("other", "PlayBall", c2));
            Near(mixed, ball.brush.Color);
        }
    }

    [Fact]
    public void BlockStopsTheBallThenPushesItAndShowsTheEffect()
    {
        var ball = Scene.Ball("ball", new Color(1, 0, 0));
        ball.transform.position = new Vector3(1, 0.5f, 2);
        ball.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 4);
        Scene.Touch(ball, Scene.Make("block", "Block"));
        // The Block touch is expected to stop the ball at once and to place the effect at the
        // ball's position, in its colour at alpha 150/255.
        Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
        var effect = GameObject.scene.Last();
        Assert.Equal(new Vector3(1, 0.5f, 2), effect.transform.position);
        Near(new Color(1, 0, 0, 150f / 255), effect.GetComponent<ParticleSystem>().startColor);
        Assert.Contains("Play btn_wall", console.ToString());
        Assert.Contains("Destroy ClickEffect after 2 s", console.ToString());
        // The push comes on the next fixed step: (0, 0, -10), not the reverse of (3, 0, 4).
        Scene.Steps(ball, 1);
        Assert.Equal(new Vector3(0, 0, -10), ball.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void CenterBlockAndUntaggedShowTheEffectWithoutStopping()
    {
        // Both tags are expected to bring the effect and the wall sound as a Block does, while the
        // velocity (3, 0, 4) survives a step.
        foreach (var tag in new[] { "CenterBlock", "Untagged" })
        {
            var ball = Scene.Ball("ball", new Color(0, 1, 0));
            ball.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 4);
            Scene.Touch(ball, Scene.Make("wall", tag));
            Scene.Steps(ball, 1);
            Assert.Equal(new Vector3(3, 0, 4), ball.GetComponent<Rigidbody>().velocity);
            Near(new Color(0, 1, 0, 150f / 255), GameObject.scene.Last().GetComponent<ParticleSystem>().startColor);
            Assert.Contains("Play btn_wall", console.ToString());
        }
    }

    [Fact]
    public void BallPaintsTheFloorOnceEachWaitStepsAndNeverWhenWhite()
    {
        var ball = Scene.Ball("ball", new Color(0, 1, 0));
        var white = Scene.Ball("white", Color.white);
        // After two steps the coloured ball has not yet waited long enough, and the white ball is
        // expected never to paint however many steps it gets, so both contacts leave the floor
        // bare.
        Scene.Steps(ball, 2);
        Scene.Steps(white, 3);
        Scene.Touch(ball, floor.gameObject, "OnCollisionStay");
        Scene.Touch(white, floor.gameObject, "OnCollisionStay");
        Assert.Empty(floor.paints);
        // The third step lets exactly one of the next two contacts paint, at (1, 0, 1), in the
        // brush's green and with no texture.
        Scene.Steps(ball, 1);
        Scene.Touch(ball, floor.gameObject, "OnCollisionStay", new Vector3(1, 0, 1));
        Scene.Touch(ball, floor.gameObject, "OnCollisionStay");
        Assert.Equal((new Vector3(1, 0, 1), new Color(0, 1, 0), (Texture)null), Assert.Single(floor.paints));
    }

    [Fact]
    public void ClearColorFadesTheBrushAndRepaintsEachKeptPointOnce()
    {
        var ball = Scene.Ball("ball", new Color(0, 1, 0));
        // Three waits with contacts at x = 1, 2 and 1 give three paints; the repeated x = 1 is
        // kept once for the fade.
        foreach (var x in new[] { 1, 2, 1 })
        {
            Scene.Steps(ball, 3);
            Scene.Touch(ball, floor.gameObject, "OnCollisionStay", new Vector3(x, 0, 0));
        }
        ball.ClearColor();
        MonoBehaviour.EndOfFrame();
        MonoBehaviour.EndOfFrame();
        // After the three contacts come 1, 2 and then 1, 2: both distinct points are repainted on
        // each of two passes. The seventh paint is green at alpha 0.49.
        Assert.Equal(new[] { 1f, 2f, 1f, 1f, 2f, 1f, 2f }, floor.paints.Select(p => p.point.x));
        Near(new Color(0, 1, 0, 0.49f), floor.paints[6].color);
        // Twenty more frames fade alpha below 1/255. The next frame adds nothing, because the
        // coroutine has finished and been dropped from the list.
        for (int frame = 0; frame < 20; frame++)
            MonoBehaviour.EndOfFrame();
        Assert.True(floor.paints.Last().color.a < 1f / 255);
        int painted = floor.paints.Count;
        MonoBehaviour.EndOfFrame();
        Assert.Equal(painted, floor.paints.Count);
    }

    [Fact]
    public void OverBallIgnoresCollisionsAndSteps()
    {
        var ball = Scene.Ball("ball", new Color(0, 1, 0));
        // The Block stops the ball first, so a zero velocity after three steps shows those steps
        // did nothing once bIsOver was set.
        Scene.Touch(ball, Scene.Make("block", "Block"));
        ball.bIsOver = true;
        Scene.Touch(ball, Scene.Make("panel", "ColorPanel", new Color(1, 0, 0)));
        Scene.Steps(ball, 3);
        Scene.Touch(ball, floor.gameObject, "OnCollisionStay");
        Assert.Equal(new Color(0, 1, 0), ball.brush.Color);
        Assert.Empty(floor.paints);
        Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void TriggerPainterPaintsTheFloorPointNearestItsCentre()
    {
        var starter = Scene.Make("start", "PlayBall", new Color(0, 0, 1)).AddComponent<CollisionPainter_start>();
        // The centre's z = 9 lies beyond the floor's edge at z = 5, so the nearest floor point
        // clamps to (2, 0, 5), with y = 0 from the flat floor.
        starter.GetComponent<Collider>().bounds = new Bounds(new Vector3(2, 0.5f, 9), Vector3.one);
        Scene.Set(starter, "brush", new Brush { Color = new Color(0, 0, 1) });
        // Two rounds of two steps, each followed by a trigger, are expected to yield one paint in
        // all.
        for (int step = 0; step < 2; step++)
        {
            Scene.Steps(starter, 2);
            starter.gameObject.SendMessage("OnTriggerStay", floor.GetComponent<Collider>());
        }
        Assert.Equal((new Vector3(2, 0, 5), new Color(0, 0, 1), (Texture)null), Assert.Single(floor.paints));
    }

    [Fact]
    public void ReflectionPainterPaintsTheClipFromItsCamera()
    {
        var texture = new Texture { width = 64, height = 32 };
        var brush = new Brush { BrushTexture = texture };
        var cam = new GameObject("camera").AddComponent<Camera>();
        var painter = Scene.Reflector(brush, cam);
        // Awake sizes the camera target from Screen, 1920x1080.
        Assert.Equal((1920, 1080), (cam.targetTexture.width, cam.targetTexture.height));
        painter.transform.position = new Vector3(4, 0, 4);
        Scene.Touch(painter, floor.gameObject, "OnCollisionStay", new Vector3(4, 0, 4));
        // The painter at (4, 0, 4) plus the offset (0, 5, 0) puts the camera at (4, 5, 4).
        Assert.Equal(new Vector3(4, 5, 4), cam.transform.position);
        var paint = Assert.Single(floor.paints);
        Assert.Equal((new Vector3(4, 0, 4), 64, 32), (paint.point, paint.texture.width, paint.texture.height));
        // The paint carries a new 64x32 texture, not the brush's own, and the brush gets its own
        // texture back afterwards.
        Assert.NotSame(texture, paint.texture);
        Assert.Same(texture, brush.BrushTexture);
        painter.gameObject.SendMessage("OnGUI");
        painter.gameObject.SendMessage("OnDestroy");
        Assert.Contains("GUI.DrawTexture Rect { x = 0, y = 0, width = 200, height = 200 } 64x32", console.ToString());
        // OnDestroy is expected to release the screen-sized temporary texture and then the clip,
        // as the last two console lines.
        Assert.EndsWith("ReleaseTemporary 1920x1080" + Environment.NewLine + "Release 64x32" + Environment.NewLine, console.ToString());
    }

    [Fact]
    public void ReflectionPainterSkipsWithoutCameraOrCanvas()
    {
        var cam = new GameObject("camera").AddComponent<Camera>();
        // A wall with no InkCanvas is expected to leave the camera where it was.
        Scene.Touch(Scene.Reflector(new Brush { BrushTexture = new Texture() }, cam), Scene.Make("wall"), "OnCollisionStay");
        Assert.Equal(Vector3.zero, cam.transform.position);

        // No camera is set and no Awake is sent, so this painter is expected to leave the floor
        // unpainted.
        var blind = Scene.Make("blind").AddComponent<CollisionReflectionPainter>();
        Scene.Set(blind, "brush", new Brush { BrushTexture = new Texture() });
        Scene.Touch(blind, floor.gameObject, "OnCollisionStay");
        Assert.Empty(floor.paints);
    }

    [Fact]
    public void TestColorMixesAtStartAndOnChangleColor()
    {
        var test = new GameObject("TestColor").AddComponent<TestColor>();
        (test.c1, test.c2) = (new Color(0.2f, 0.4f, 1), new Color(0.6f, 0, 0));
        test.gameObject.SendMessage("Start");
        // Start averages the colours: (0.2 + 0.6) / 2, (0.4 + 0) / 2 and (1 + 0) / 2 give (0.4,
        // 0.2, 0.5). With c2 white, ChangleColor gives (0.6, 0.7, 1).
        Near(new Color(0.4f, 0.2f, 0.5f), test.dst);
        test.c2 = Color.white;
        test.ChangleColor();
        Near(new Color(0.6f, 0.7f, 1), test.dst);
    }

    [Fact]
    public void TouchPointStaysAcrossSceneLoads()
    {
        new GameObject("TouchPoint").AddComponent<TouchPoint>().gameObject.SendMessage("Start");
        Assert.Contains("DontDestroyOnLoad TouchPoint", console.ToString());
    }

    [Fact]
    public void AudioManagerIsMadeOnceAndPlaysTheEffectClipAtAPoint()
    {
        MonoSingleton<AudioManager>.Instance.PlayEffect(AudioEffect.btn_wall, new Vector3(1, 2, 3), 0.5f);
        MonoSingleton<AudioManager>.Instance.PlayEffect(AudioEffect.btn_color, Vector3.zero, 1);
        // Instance is static, so the second call reuses the object the first one made. StartsWith
        // holds because nothing else was written before the first play.
        Assert.Single(GameObject.scene, o => o.name == "AudioManager");
        Assert.StartsWith("Play btn_wall at Vector3 { x = 1, y = 2, z = 3 }, volume 0.5", console.ToString());
    }
}
