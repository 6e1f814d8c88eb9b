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
        Assert.All(blue, sphere => Assert.Equal(Distance(sphere) / Distance(red) * 0.5f, sphere.transform.localScale.x, 4));
        PlayerLoop.RunFrame(1.5f);
        AssertShown(false, true);
        PlayerLoop.RunFrame(0.5f);
        AssertShown(false, false);
        PlayerLoop.RunFrame(0, KeyCode.S);
        AssertShown(true, false);
        PlayerLoop.RunFrame(2);
        AssertShown(true, true);
    }
}
