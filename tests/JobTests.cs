using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps the scene and the console in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly StringWriter console = new();

    public JobTests()
    {
        Console.SetOut(console);
        Resources.assets["Audio/btn_wall"] = new AudioClip { name = "btn_wall" };
        Resources.assets["Audio/btn_color"] = new AudioClip { name = "btn_color" };
    }

    static void Near(Color expected, Color actual) =>
        Assert.True(Math.Abs(expected.r - actual.r) + Math.Abs(expected.g - actual.g) + Math.Abs(expected.b - actual.b) + Math.Abs(expected.a - actual.a) < 1e-4, $"{actual} is not {expected}");

    [Fact]
    public void TestColorMixesAtStartAndOnChangleColor()
    {
        var test = new GameObject("TestColor").AddComponent<TestColor>();
        (test.c1, test.c2) = (new Color(0.2f, 0.4f, 1), new Color(0.6f, 0, 0));
        test.gameObject.SendMessage("Start");
        Near(new Color(0.4f, 0.2f, 0.5f), test.dst);
        test.c2 = Color.white;
        test.ChangleColor();
        Near(new Color(0.6f, 0.7f, 1), test.dst);
    }

    [Fact]
    public void AudioManagerIsMadeOnceAndPlaysTheEffectClipAtAPoint()
    {
        MonoSingleton<AudioManager>.Instance.PlayEffect(AudioEffect.btn_wall, new Vector3(1, 2, 3), 0.5f);
        MonoSingleton<AudioManager>.Instance.PlayEffect(AudioEffect.btn_color, Vector3.zero, 1);
        Assert.Single(GameObject.scene, o => o.name == "AudioManager");
        Assert.StartsWith("Play btn_wall at Vector3 { x = 1, y = 2, z = 3 }, volume 0.5", console.ToString());
    }
}
