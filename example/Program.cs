// The engine's part: builds the scene that the editor would hold, puts the blank placeholder assets where
// Resources finds them, and sends Unity's messages in its order so that each script does its work once.
using System;
using System.Linq;
using System.Reflection;
using Es.InkPainter;
using Es.InkPainter.Sample;
using UnityEngine;

// Assets go in first: the audio clips and the ClickEffect template must be in Resources before any
// script loads them. The template also joins the scene list, as every GameObject does when it is
// constructed.
Scene.PlaceAssets();
// Tagged MainCamera so Camera.main finds it; the colour panel sound is expected to play at this
// position.
var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
mainCamera.transform.position = new Vector3(0, 10, -10);
// The floor is the only InkCanvas here, so every paint below lands in floor.paints, in order.
var floor = Scene.Floor();
var panel = Scene.Make("ColorPanel", "ColorPanel", new Color(1, 0, 0));
// Ball sets the brush and then sends Awake, so both balls are ready for collisions with no further
// setup.
var white = Scene.Ball("white ball", Color.white);
var green = Scene.Ball("green ball", new Color(0, 1, 0));

// Each Touch sends OnCollisionEnter with a single contact at the origin. The white ball touches
// first and takes the panel's red outright; the green ball's blend is left for the print to show.
Scene.Touch(white, panel);
Scene.Touch(green, panel);
Console.WriteLine($"ColorPanel: the white ball took {white.brush.Color}, the green ball blended to {green.brush.Color}");

// The two touches run in turn, so the second ball blends against the first ball's already changed
// colour. In the blend test, red meeting blue gives (0.5, 0, 0.5), and blue then gives (0.25, 0,
// 0.75).
Scene.Touch(white, green.gameObject);
Scene.Touch(green, white.gameObject);
Console.WriteLine($"the balls met: {white.brush.Color} and {green.brush.Color}");

// The position is where the click effect is expected to appear, and the velocity gives the Block
// touch something to stop.
white.transform.position = new Vector3(1, 0.5f, 2);
white.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 4);
Scene.Touch(white, Scene.Make("Block", "Block"));
// Instantiate builds its copy through the GameObject constructor, which appends to the scene list,
// so the last entry is the effect the Block touch created.
var effect = GameObject.scene.Last();
// This is read before any FixedUpdate: the Block touch zeroes the velocity at once. The step on
// the next line then sets the push, which is (0, 0, -10) in the block test.
var stopped = white.GetComponent<Rigidbody>().velocity;
Scene.Steps(white, 1);
Console.WriteLine($"Block: velocity {stopped}, then {white.GetComponent<Rigidbody>().velocity}; effect {effect.GetComponent<ParticleSystem>().startColor} at {effect.transform.position}");

// The green ball starts moving so the print can show that neither the CenterBlock nor the Untagged
// wall changes its velocity.
green.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 4);
Scene.Touch(green, Scene.Make("CenterBlock", "CenterBlock"));
Scene.Touch(green, Scene.Make("wall"));
Scene.Steps(green, 1);
Console.WriteLine($"CenterBlock and an Untagged wall: velocity still {green.GetComponent<Rigidbody>().velocity}");

// Together with the step sent earlier, this takes the green ball past the steps the painter waits
// for. The two contacts at different points show how many paints one wait allows.
Scene.Steps(green, 3);
Scene.Touch(green, floor.gameObject, "OnCollisionStay", new Vector3(1, 0, 1));
Scene.Touch(green, floor.gameObject, "OnCollisionStay", new Vector3(2, 0, 2));
Console.WriteLine($"floor paints: {string.Join(", ", floor.paints)}");

// ClearColor starts a coroutine that runs to its first yield at once. Each EndOfFrame call below
// resumes it one more time, so every printed line is one frame of the fade.
green.ClearColor();
for (int frame = 1; frame <= 3; frame++)
{
    MonoBehaviour.EndOfFrame();
    Console.WriteLine($"ClearColor, frame {frame}: brush alpha {green.brush.Color.a}, last paint {floor.paints.Last()}");
}

// Once over, the ball is expected to ignore the blue panel, so the print still shows green.
green.bIsOver = true;
Scene.Touch(green, Scene.Make("blue panel", "ColorPanel", new Color(0, 0, 1)));
Console.WriteLine($"over: the green ball stays {green.GetComponent<Renderer>().material.color}");

// This is built without Scene.Ball, so no Awake is sent and the brush goes straight into the
// private field.
var starter = Scene.Make("start ball", "PlayBall", new Color(0, 0, 1)).AddComponent<CollisionPainter_start>();
// The floor's bounds run from (-5, 0, -5) to (5, 0, 5), so the floor point nearest this centre is
// (2, 0, 3), which the trigger print is expected to show.
starter.GetComponent<Collider>().bounds = new Bounds(new Vector3(2, 0.5f, 3), Vector3.one);
Scene.Set(starter, "brush", new Brush { Color = new Color(0, 0, 1) });
Scene.Steps(starter, 3);
starter.gameObject.SendMessage("OnTriggerStay", floor.GetComponent<Collider>());
Console.WriteLine($"trigger: {floor.paints.Last()}");

var reflectionCamera = new GameObject("reflection camera").AddComponent<Camera>();
// The brush texture's size sets the size of the clip painted below. Its name lets the print check
// that the brush gets it back after painting.
var reflectionBrush = new Brush { Color = Color.white, BrushTexture = new Texture { name = "brush texture", width = 64, height = 64 } };
// Reflector fills the camera, offset and debug flag before Awake, which gives the camera a
// screen-sized target, 1920x1080 from Screen.
var reflector = Scene.Reflector(reflectionBrush, reflectionCamera);
Console.WriteLine($"reflection: camera target {reflectionCamera.targetTexture.width}x{reflectionCamera.targetTexture.height}");
reflector.transform.position = new Vector3(4, 0, 4);
// With the offset (0, 5, 0), the camera is expected to move to (4, 5, 4) above the painter before
// the floor is painted at the contact.
Scene.Touch(reflector, floor.gameObject, "OnCollisionStay", new Vector3(4, 0, 4));
var reflection = floor.paints.Last();
Console.WriteLine($"reflection: camera at {reflectionCamera.transform.position}, painted {reflection.point} with a {reflection.texture.width}x{reflection.texture.height} clip, brush back to {reflectionBrush.BrushTexture.name}");
// OnGUI draws the debug box and the clip through GUI, and OnDestroy releases the textures; both
// only write lines to the console.
reflector.gameObject.SendMessage("OnGUI");
reflector.gameObject.SendMessage("OnDestroy");

var testColor = new GameObject("TestColor").AddComponent<TestColor>();
(testColor.c1, testColor.c2) = (new Color(0.2f, 0.4f, 1), new Color(0.6f, 0, 0));
// Start mixes c1 and c2. These values average to (0.4, 0.2, 0.5), and after c2 turns white,
// ChangleColor gives (0.6, 0.7, 1).
testColor.gameObject.SendMessage("Start");
var atStart = testColor.dst;
testColor.c2 = Color.white;
testColor.ChangleColor();
Console.WriteLine($"TestColor dst {atStart}, after ChangleColor {testColor.dst}");

var touchPoint = new GameObject("TouchPoint").AddComponent<TouchPoint>();
touchPoint.gameObject.SendMessage("Start");
// One touch is set before Update; the printed line says nothing comes of it.
Input.touchCount = 1;
touchPoint.gameObject.SendMessage("Update");
Console.WriteLine("TouchPoint kept across loads; one touch does nothing");

// The scene's parts as the editor holds them, and the messages the engine sends.
public static class Scene
{
    /// <summary>
    /// The audio keys follow the path AudioManager builds, "Audio/" plus the effect's enum name. A
    /// missing key makes Resources.Load return null.
    /// </summary>
    public static void PlaceAssets()
    {
        Resources.assets["Audio/btn_color"] = new AudioClip { name = "btn_color" };
        Resources.assets["Audio/btn_wall"] = new AudioClip { name = "btn_wall" };
        var effect = new GameObject("ClickEffect");
        effect.AddComponent<ParticleSystem>();
        Resources.assets["MyParticles/ClickEffect"] = effect;
    }

    // An object with a collider and a renderer of that colour.
    public static GameObject Make(string name, string tag = "Untagged", Color? color = null)
    {
        // MeshRenderer derives from Renderer, so GetComponent<Renderer> in the scripts finds it
        // and reads this colour.
        var obj = new GameObject(name) { tag = tag };
        obj.AddComponent<Collider>();
        obj.AddComponent<MeshRenderer>().material.color = color ?? Color.white;
        return obj;
    }

    public static InkCanvas Floor()
    {
        var floor = Make("floor");
        // The floor has zero height, so any point clamped onto it gets y = 0.
        floor.GetComponent<Collider>().bounds = new Bounds(Vector3.zero, new Vector3(10, 0, 10));
        return floor.AddComponent<InkCanvas>();
    }

    public static CollisionPainter Ball(string name, Color color)
    {
        // PlayBall is the same tag the colour mixing test gives its plain coloured partners.
        var ball = Make(name, "PlayBall", color);
        ball.AddComponent<Rigidbody>();
        var painter = ball.AddComponent<CollisionPainter>();
        // The brush starts in the ball's own colour and is set before Awake is sent on the next
        // line.
        painter.brush = new Brush { Color = color };
        ball.SendMessage("Awake");
        return painter;
    }

    // A reflection painter with its own camera and the debug view on, awake.
    public static CollisionReflectionPainter Reflector(Brush brush, Camera cam)
    {
        var painter = Make("reflector").AddComponent<CollisionReflectionPainter>();
        // Set fills private fields as the inspector would, all before Awake, which is sent last.
        Set(painter, "brush", brush);
        Set(painter, "cam", cam);
        Set(painter, "offset", new Vector3(0, 5, 0));
        Set(painter, "debugMode", true);
        painter.gameObject.SendMessage("Awake");
        return painter;
    }

    // Sets a private serialized field, as the inspector does.
    public static void Set(Component component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    // What the physics sends to obj when it touches other at point.
    public static void Touch(Component obj, GameObject other, string message = "OnCollisionEnter", Vector3 point = default)
    {
        // The Collision carries one contact at point against other's collider; if other has no
        // Collider, the contact holds null.
        var collider = other.GetComponent<Collider>();
        obj.gameObject.SendMessage(message, new Collision(collider, new ContactPoint(point, collider)));
    }

    public static void Steps(Component obj, int count)
    {
        for (int i = 0; i < count; i++)
            obj.gameObject.SendMessage("FixedUpdate");
    }
}
