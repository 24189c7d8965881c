// One test a job, through the scene as the example host builds it. The stand-in's state is static,
// so the tests stay in this one class, which xunit runs one at a time.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// Same order as Scene's camera array; ActiveCameras keeps that order and lists only the
    /// cameras GameObject.Find returns, which are the active ones.
    /// </summary>
    static readonly string[] Cameras = { "Main Camera", "Main Camera1", "Camera_S", "Camera_E" };

    static Scene Started(int variant)
    {
        var scene = new Scene(variant);
        scene.Frame();
        return scene;
    }

    static string[] ActiveCameras() => Cameras.Where(name => GameObject.Find(name) != null).ToArray();

    static bool Shown(GameObject marker) => marker.GetComponent<Renderer>().enabled;

    static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

    /// <summary>
    /// Positions count as equal within 0.01 units, which absorbs float rounding in RotateAround.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Distance(expected, actual) < 0.01f, $"expected {expected}, was {actual}");

    // The Earth's angle round the Sun, in degrees: Tuki1 stands at 180, Tuki2 at 210.
    static float Angle(Scene scene) => Mathf.Repeat(MathF.Atan2(scene.earth.transform.position.z, scene.earth.transform.position.x) / Mathf.Deg2Rad, 360f);

    // How far a command carries the Earth round the Sun, in degrees.
    static float Step(Scene scene, string command)
    {
        float before = Angle(scene);
        scene.Run(command);
        // Repeat wraps the difference, so a move from 359 to 1 degrees counts as 2, not -358.
        return Mathf.Repeat(Angle(scene) - before, 360f);
    }

    /// <summary>
    /// The polar angle is measured from +y and the azimuth from +x toward +z: OnSphere(3, 90, 180)
    /// is (-3, 0, 0), where Scene puts the Earth.
    /// </summary>
    static Vector3 OnSphere(float distance, float polarAngle, float azimuthalAngle)
    {
        float polar = polarAngle * Mathf.Deg2Rad, azimuthal = azimuthalAngle * Mathf.Deg2Rad;
        return new Vector3(distance * MathF.Sin(polar) * MathF.Cos(azimuthal), distance * MathF.Cos(polar), distance * MathF.Sin(polar) * MathF.Sin(azimuthal));
    }

    [Fact]
    public void StartShowsTheWholeViewAndEachViewShowsItsOwnCamera()
    {
        var scene = Started(1);
        Assert.Equal(new[] { "Main Camera" }, ActiveCameras());
        foreach (var (handler, camera) in new[] { ("Zentai1", "Main Camera1"), ("S_E", "Camera_S"), ("E_S", "Camera_E"), ("Zentai", "Main Camera") })
        {
            scene.Run("click " + handler);
            Assert.Equal(new[] { camera }, ActiveCameras());
        }
    }

    [Fact]
    public void TheHKeyAndTheHitoButtonToggleBothPersonsSeenFromTheSun()
    {
        var scene = Started(1);
        scene.Run("click S_E");
        Assert.False(Shown(scene.hito) || Shown(scene.hito1));
        // H is held for three frames but reported down only in the first.
        scene.Run("key H 3");
        Assert.True(Shown(scene.hito) && Shown(scene.hito1));
        scene.Run("click Hito");
        Assert.False(Shown(scene.hito) || Shown(scene.hito1));
    }

    [Fact]
    public void ObitTogglesTheOrbitLine()
    {
        var scene = Started(1);
        scene.Run("click Obit");
        Assert.True(Shown(scene.obit));
        scene.Run("click Obit");
        Assert.False(Shown(scene.obit));
    }

    [Fact]
    public void EachMonthPutsTheEarthAtItsPlaceOnTheOrbit()
    {
        var scene = Started(1);
        // Kaiten is clicked first so the Earth is stopped and stays where each month button puts
        // it; the months lie 30 degrees apart, starting from 180.
        scene.Run("click Kaiten");
        for (int month = 1; month <= 12; month++)
        {
            scene.Run("click Tuki" + month);
            Near(OnSphere(3f, 90f, 180f + 30f * (month - 1)), scene.earth.transform.position);
        }
    }

    [Fact]
    public void FramesCarryTheEarthRoundTheSunAtTheSpeedTheKeysAndPauseSet()
    {
        var scene = Started(1);
        // The Earth moves 0.36 degrees a frame at first, 18 over 50 frames, and stays 3 units from
        // the Sun.
        Assert.Equal(0.36f * 50, Step(scene, "frames 50"), 2);
        Assert.Equal(3f, Distance(scene.earth.transform.position, Vector3.zero), 3);
        scene.Run("key UpArrow 200");
        // 200 frames of UpArrow raise the step to 2.16 degrees, six times the starting one.
        Assert.Equal(2.16f, Step(scene, "frames 1"), 2);
        // A frame with R still moves as before, and the toggle shows from the next frame: this
        // press moves and then pauses, the next one stays put and then resumes, and Kaiten pauses
        // and resumes the same way.
        Assert.Equal(2.16f, Step(scene, "key R"), 2);
        Assert.Equal(0f, Step(scene, "frames 5"), 3);
        Assert.Equal(0f, Step(scene, "key R"), 3);
        Assert.Equal(0f, Step(scene, "click Kaiten"), 3);
        Assert.Equal(2.16f, Step(scene, "click Kaiten"), 2);
        // R is seen once in a frame with two fixed steps, and also in one with none.
        Input.keysDown.Add(KeyCode.R);
        scene.Frame(2);
        Assert.Equal(0f, Step(scene, "frames 1"), 3);
        Input.keysDown.Add(KeyCode.R);
        scene.Frame(0);
        Assert.Equal(2.16f, Step(scene, "frames 1"), 2);
        // 200 frames of DownArrow bring the step down to 0.
        scene.Run("key DownArrow 200");
        Assert.Equal(0f, Step(scene, "frames 1"), 3);
    }

    [Fact]
    public void ResetGoesBackToTheWholeViewWithPersonsAndOrbitHiddenAndTheEarthMoving()
    {
        var scene = Started(1);
        foreach (var command in new[] { "click Hito", "click Obit", "click Kaiten", "drag 90 30", "click E_S", "click Reset" })
        {
            scene.Run(command);
        }
        Assert.Equal(new[] { "Main Camera" }, ActiveCameras());
        Assert.False(Shown(scene.hito) || Shown(scene.hito1) || Shown(scene.obit));
        // The drag before Reset had moved this camera, so this shows Reset puts it back at
        // distance 6, 2 degrees from straight up.
        Near(OnSphere(6f, 2f, 180f), GameObject.Find("Main Camera").transform.position);
        Assert.True(Step(scene, "frames 1") > 0.3f);
    }

    [Fact]
    public void DragsTurnAndScrollsAndPinchesZoomTheWholeViewAndTheOtherViewsFollowTheEarth()
    {
        var scene = Started(1);
        var camera = GameObject.Find("Main Camera").transform;
        // The drag takes the azimuth to 90 and the polar angle to 32 at distance 5; the touch drag
        // of 900 then turns the azimuth by the same 90, the scroll of 10 brings the distance from
        // 5 to 2, and the pinch, from 1000 to 500 apart, takes it from 2 to 6.
        scene.Run("drag 90 30");
        Near(OnSphere(5f, 32f, 90f), camera.position);
        Near(Vector3.zero, camera.facing);
        scene.Run("touch 900 0");
        Near(OnSphere(5f, 32f, 0f), camera.position);
        scene.Run("scroll 10");
        Near(OnSphere(2f, 32f, 0f), camera.position);
        scene.Run("pinch -500");
        Near(OnSphere(6f, 32f, 0f), camera.position);

        scene.Run("click S_E");
        var earth = scene.earth.transform.position;
        var sunToEarth = GameObject.Find("Camera_S").transform;
        // The Sun view sits just behind the Sun, at -0.12 of the Earth's horizontal position and
        // 0.65 up, and faces the Earth's point in the plane.
        Near(new Vector3(-0.12f * earth.x, 0.65f, -0.12f * earth.z), sunToEarth.position);
        Near(new Vector3(earth.x, 0f, earth.z), sunToEarth.facing);
        scene.Run("click E_S");
        earth = scene.earth.transform.position;
        var earthToSun = GameObject.Find("Camera_E").transform;
        // The Earth view sits 1.25 times as far out as the Earth, 0.6 up, and faces the Sun at the
        // origin.
        Near(new Vector3(1.25f * earth.x, 0.6f, 1.25f * earth.z), earthToSun.position);
        Near(Vector3.zero, earthToSun.facing);
    }

    [Theory]
    [InlineData(1, 21)]
    [InlineData(2, 22)]
    public void BotanHidesAndShowsEveryButton(int variant, int count)
    {
        var scene = Started(variant);
        // Find skips hidden objects, so this counts only shown numbered buttons; 30 covers both
        // variants.
        int ButtonsShown() => Enumerable.Range(0, 30).Count(i => GameObject.Find("Button" + i) != null);
        Assert.Equal(count, ButtonsShown());
        scene.Run("click Botan");
        Assert.Equal(0, ButtonsShown());
        // A hidden button refuses the click, so Endo does not quit.
        Assert.Equal("Button7 (Endo) is hidden", scene.Run("click Endo"));
        Assert.False(Application.quitRequested);
        scene.Run("click Botan");
        Assert.Equal(count, ButtonsShown());
    }

    [Theory]
    [InlineData(1, "click Endo")]
    [InlineData(2, "key Escape")]
    public void EndoAndEscapeQuit(int variant, string command)
    {
        var scene = Started(variant);
        Assert.False(Application.quitRequested);
        scene.Run(command);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void KoudouTogglesTheEclipticSkyAndResetPutsThePlainOneBack()
    {
        var scene = Started(2);
        // The first frame has already set the plain sky.
        Assert.Equal("plain", RenderSettings.skybox.name);
        scene.Run("click Koudou");
        Assert.Equal("ecliptic", RenderSettings.skybox.name);
        scene.Run("click Koudou");
        Assert.Equal("plain", RenderSettings.skybox.name);
        // Reset puts the plain sky back even after Koudou has made it ecliptic.
        scene.Run("click Koudou");
        scene.Run("click Reset");
        Assert.Equal("plain", RenderSettings.skybox.name);
    }

    [Fact]
    public void ABadCommandSaysSoAndRunsNoFrame()
    {
        // Each bad command returns before any frame runs, so the Earth, which moves every frame,
        // keeps its position; variant 1 has no Koudou button, and 0 is no frame count.
        var scene = Started(1);
        var before = scene.earth.transform.position;
        Assert.Equal("unknown command: spin", scene.Run("spin"));
        Assert.Equal("bad number: x", scene.Run("scroll x"));
        Assert.Equal("bad number: 0", scene.Run("key H 0"));
        Assert.Equal("no button calls Koudou", scene.Run("click Koudou"));
        Assert.Equal(before, scene.earth.transform.position);
    }
}
