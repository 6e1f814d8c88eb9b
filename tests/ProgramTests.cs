/*
 * Drives the example scene through PlayerLoop frames. It checks the spheres' visibility and scale
 * after the S key, and the camera's world pose after R and P are pressed around head moves. Each
 * test starts with BuildScene, and the shared helpers read the scene through Program's static
 * fields.
 */
using UnityEngine;
using Xunit;
using static Program;

// The stand-in's state is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProgramTests
{
    static float Distance(GameObject sphere) => Vector3.Distance(sphere.transform.position, camera.transform.position);

    static void AssertShown(bool redShown, bool blueShown)
    {
        Assert.Equal(redShown, red.activeSelf);
        Assert.All(blue, sphere => Assert.Equal(blueShown, sphere.activeSelf));
    }

    [Fact]
    public void SHidesRedAtOnceAndBlueTwoSecondsLaterRescaledToTheRedOnesVisualAngle()
    {
        BuildScene();
        red.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        PlayerLoop.RunFrame(0, KeyCode.S);
        AssertShown(false, true);
        // Blue's expected scale is its distance over red's, times red's 0.5: from the camera at
        // (0, 1.6, 0), red is 2 away and the blue sphere at x -1, z 4 is about 4.12 away, giving
        // about 1.03.
        Assert.All(blue, sphere => Assert.Equal(Distance(sphere) / Distance(red) * 0.5f, sphere.transform.localScale.x, 4));
        // Frame times add up: 1.5 seconds leaves blue shown, and the further 0.5 reaches two
        // seconds and hides it.
        PlayerLoop.RunFrame(1.5f);
        AssertShown(false, true);
        PlayerLoop.RunFrame(0.5f);
        AssertShown(false, false);
        // The second press reverses the order: red shows at once, and blue only after another two
        // seconds.
        PlayerLoop.RunFrame(0, KeyCode.S);
        AssertShown(true, false);
        PlayerLoop.RunFrame(2);
        AssertShown(true, true);
    }

    /// <summary>
    /// near says whether the two vectors must lie within 1e-4 of each other or farther apart.
    /// </summary>
    static void AssertNear(Vector3 expected, Vector3 actual, bool near) => Assert.True(Vector3.Distance(expected, actual) < 1e-4f == near);

    [Theory]
    [InlineData(1, 0)]
    [InlineData(0, 1)]
    [InlineData(1, 2)]
    [InlineData(2, 1)]
    public void LocksHoldTheCamerasWorldPoseWithTheRigYawed(int r, int p)
    {
        BuildScene();
        // With the rig yawed, the camera's local and world poses differ, and the checks compare
        // world values.
        rig.transform.rotation = Quaternion.AngleAxis(90, new Vector3(0, 1, 0));
        // Pressed first (1) or second (2); the head moves in between.
        if (r == 1) PlayerLoop.RunFrame(0, KeyCode.R);
        if (p == 1) PlayerLoop.RunFrame(0, KeyCode.P);
        Head(0, 1.5f, 0, 40, 0);
        if (r == 2) PlayerLoop.RunFrame(0, KeyCode.R);
        if (p == 2) PlayerLoop.RunFrame(0, KeyCode.P);
        Transform view = camera.transform;
        Vector3 position = view.position, forward = view.forward;
        // The head turns, and moves where P holds its position; without R the camera turns with it.
        Head(p, 1.5f, 0, 30, 20);
        PlayerLoop.RunFrame(0);
        AssertNear(position, view.position, true);
        // Pitch 30 and yaw 20 differ from the earlier 40 and 0, so forward may stay put only when
        // R was pressed.
        AssertNear(forward, view.forward, r > 0);
    }

    [Fact]
    public void ASecondPressReleasesTheLock()
    {
        // The case with R pressed before the first head move and P after it, which leaves both
        // locks on.
        LocksHoldTheCamerasWorldPoseWithTheRigYawed(1, 2);
        PlayerLoop.RunFrame(0, KeyCode.R);
        PlayerLoop.RunFrame(0, KeyCode.P);
        Transform view = camera.transform;
        Vector3 position = view.position, forward = view.forward;
        // Back to the starting head pose; with both locks released, the world pose follows and
        // moves away from the locked one.
        Head(0, 1.6f, 0, 0, 0);
        AssertNear(position, view.position, false);
        AssertNear(forward, view.forward, false);
    }
}
