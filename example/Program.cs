// The example that does Unity's part: builds the scene, then runs a frame for each line read.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Set by BuildScene and read by Main, Head and the tests; the camera is a child of rig, so its
    /// world pose is rig's pose combined with the tracked local pose.
    /// </summary>
    public static GameObject rig, red;
    public static GameObject[] blue;
    public static Camera camera;

    /// <summary>
    /// Must run before the first RunFrame, since that frame is when Start runs on the two
    /// behaviours added here, and the fields they read are filled by name through PlayerLoop.Set.
    /// </summary>
    public static void BuildScene()
    {
        rig = new GameObject();
        camera = new GameObject().AddComponent<Camera>();
        camera.transform.parent = rig.transform;
        camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        red = Sphere(0, 2);
        blue = new[] { Sphere(-1, 4), Sphere(1, 6) };
        ToggleTracking tracking = rig.AddComponent<ToggleTracking>();
        PlayerLoop.Set(tracking, "cam", camera);
        PlayerLoop.Set(tracking, "camParent", rig);
        GenerateStimuli stimuli = rig.AddComponent<GenerateStimuli>();
        PlayerLoop.Set(stimuli, "camera", camera);
        PlayerLoop.Set(stimuli, "redSphere", red);
        PlayerLoop.Set(stimuli, "blueSpheres", blue);
    }

    /// <summary>
    /// Only a positioned object at eye height, x to the side and z ahead; shown or hidden is just
    /// its activeSelf flag.
    /// </summary>
    static GameObject Sphere(float x, float z)
    {
        GameObject sphere = new GameObject();
        sphere.transform.position = new Vector3(x, 1.6f, z);
        return sphere;
    }

    // The headset's tracked pose, the camera's local position and rotation in degrees, and a frame.
    public static void Head(float x, float y, float z, float pitch, float yaw)
    {
        camera.transform.localPosition = new Vector3(x, y, z);
        // Since a * b applies b first, the head pitches and then yaws; pitch 40 turns forward (0,
        // 0, 1) to about (0, -0.64, 0.77).
        camera.transform.localRotation = Quaternion.AngleAxis(yaw, new Vector3(0, 1, 0)) * Quaternion.AngleAxis(pitch, new Vector3(1, 0, 0));
        // A zero-second frame lets behaviours see the new pose without bringing any coroutine's
        // wait closer.
        PlayerLoop.RunFrame(0);
    }

    /// <summary>
    /// Scale x stands for the whole scale, e.g. "shown 1.00".
    /// </summary>
    static string State(GameObject sphere) => (sphere.activeSelf ? "shown " : "hidden ") + sphere.transform.localScale.x.ToString("F2");

    public static void Main()
    {
        BuildScene();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Every word after the command becomes a float, and a word that does not parse becomes
            // NaN.
            float[] n = words.Skip(1).Select(word => float.TryParse(word, out float f) ? f : float.NaN).ToArray();
            // Contains compares with Equals, which counts NaN as equal to NaN, so any bad number
            // falls to default; otherwise the key is the command plus its argument count, e.g.
            // "head 0 1.6 0 10 0" gives "head5".
            switch (n.Contains(float.NaN) ? "" : words.FirstOrDefault() + n.Length)
            {
                case "S0" or "R0" or "P0":
                    // The command word is the key name itself, so Enum.Parse only sees S, R or P
                    // here.
                    PlayerLoop.RunFrame(0, Enum.Parse<KeyCode>(words[0]));
                    break;
                case "wait1":
                    PlayerLoop.RunFrame(n[0]);
                    break;
                case "head5":
                    Head(n[0], n[1], n[2], n[3], n[4]);
                    break;
                default:
                    Console.WriteLine("unknown: " + line);
                    // Skips the state line, as nothing ran.
                    continue;
            }
            Console.WriteLine($"red {State(red)}, blue {State(blue[0])}, {State(blue[1])}, camera {camera.transform.position} {camera.transform.forward}");
        }
    }
}
