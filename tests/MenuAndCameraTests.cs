/*
 * Checks the menu's panel switching and its self-running battle. It also checks the placement
 * camera's pan, zoom and clamping, and the battle camera's ease-in, damped move and turn, limits
 * and shake. Input is simulated through Axes, and each camera test resets every axis in finally so
 * later tests start with no input.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuAndCameraTests : Play
{
    static Transform Cam => Find("Main Camera").transform;

    /// <summary>
    /// Axes indexes into this array, so a value's position picks its axis.
    /// </summary>
    static readonly string[] Names = { "Horizontal", "Vertical", "Vertical 3", "Horizontal 1", "Vertical 1", "Mouse X", "Mouse Y" };

    /// <summary>Sets the axes in Names' order; the rest, or all with no values, to 0.</summary>
    static void Axes(params float[] v)
    {
        for (int i = 0; i < Names.Length; i++) Input.SetAxis(Names[i], i < v.Length ? v[i] : 0);
    }

    /// <summary>A sandbox battle, a Swordsman a side, armies parked: no death hands the view to the action camera.</summary>
    static CameraMovement StartBattle()
    {
        Run("scene sandbox", "press Unit(Clone) 1", "click 20 0", "click -20 0", "press StartBattle");
        // Deactivating both army roots keeps any death from triggering the action camera.
        foreach (string army in new[] { "TeamA", "TeamB" }) Find(army).SetActive(false);
        return Cam.GetComponent<CameraMovement>();
    }

    static bool[] Panels() => new[] { Host.Find("MainPanel").activeSelf, Host.Find("UpgradePanel").activeSelf };

    [Fact]
    public void MenuFightsToTheEndBehindSwitchablePanels()
    {
        Run("scene menu", "press Upgrades");
        Assert.Equal(new[] { false, true }, Panels());
        Run("press Back");
        Assert.Equal(new[] { true, false }, Panels());

        NPCManager manager = NPCManager.Instance;
        // Up to 3600 frames. The result of Until is not checked; the next line asserts that one
        // team is empty.
        Until(() => manager.TeamACount == 0 || manager.TeamBCount == 0, 60);
        Assert.Equal(0, System.Math.Min(manager.TeamACount, manager.TeamBCount));
        // Six units fight, so between 3 and 6 are dead and the survivors make up the rest, e.g. 4
        // dead leaves 2.
        int dead = Engine.Objects.Count(o => o.name.EndsWith("(DEAD)"));
        Assert.InRange(dead, 3, 6);
        Assert.Equal(6 - dead, manager.TeamACount + manager.TeamBCount);
    }

    [Fact]
    public void PlacementCameraPansAgainstTheStickWithinLimitsAndZooms()
    {
        try
        {
            Run("scene sandbox");
            // Horizontal 1, Vertical -1 for 2 s moves the camera against the stick: x goes
            // negative by as much as z rises above -30, and height stays 30.
            Axes(1, -1);
            Run("wait 2");
            Vector3 p = Cam.position;
            Assert.InRange(p.x, -1.9f, -0.5f);
            Assert.Equal(-p.x, p.z + 30, 3);
            Assert.Equal(30, p.y);
            // Placed just inside the corner with the stick still held, the camera stops at the
            // clamp (-40,30,20).
            Cam.position = new Vector3(-39.8f, 30, 19.8f);
            Run("wait 1");
            Assert.Equal(new Vector3(-40, 30, 20), Cam.position);

            // Vertical 3 zooms: after reloading, the height drops by 0.5–1.5 and z rises by the
            // same amount.
            Axes(0, 0, 1);
            Run("scene sandbox", "wait 2");
            p = Cam.position;
            Assert.Equal(0, p.x);
            Assert.InRange(30 - p.y, 0.5f, 1.5f);
            Assert.Equal(30 - p.y, p.z + 30, 3);
        }
        finally { Axes(); }
    }

    [Fact]
    public void BattleCameraEasesToStartThenMovesAndTurnsDampedWithinLimits()
    {
        try
        {
            StartBattle();
            Assert.False(Cam.GetComponent<PlacementCamera>().enabled);
            Run("wait 0.5");
            // The battle camera eases from height 30 and is part-way after 0.5 s.
            Assert.InRange(Cam.position.y, 25.5f, 29.5f);
            Run("wait 2.1");
            // After 2.6 s in total it rests at (0,25,-25) with a 40° pitch.
            Assert.True((Cam.position - new Vector3(0, 25, -25)).magnitude < 0.1f);
            Assert.Equal(40, Cam.eulerAngles.x, 0);

            Vector3 p = Cam.position;
            // Vertical 1 moves the camera along its own forward, 0.4–0.9 units in 1 s.
            Axes(0, 0, 0, 0, 1);
            Run("wait 1");
            Vector3 d = Cam.position - p;
            Assert.InRange(d.magnitude, 0.4f, 0.9f);
            Assert.True((d.normalized - Cam.forward).magnitude < 0.01f);
            p = Cam.position;
            // Horizontal 1 with Mouse X and Mouse Y strafes in +x, turns yaw up by 0.3–1° and
            // lowers pitch to 39–39.7°.
            Axes(0, 0, 0, 1, 0, 1, 1);
            Run("wait 1");
            d = Cam.position - p;
            Assert.InRange(d.x, 0.4f, 0.9f);
            Assert.True(d.z > 0.1f);
            Assert.InRange(Cam.eulerAngles.y, 0.3f, 1);
            Assert.InRange(Cam.eulerAngles.x, 39, 39.7f);

            // Just inside the far limits and pushed outward, the camera clamps at (50,5,60).
            Cam.position = new Vector3(49.9f, 5.1f, 59.9f);
            Axes(0, 0, 0, 1, 1);
            Run("wait 1");
            Assert.Equal(new Vector3(50, 5, 60), Cam.position);
        }
        finally { Axes(); }
    }

    [Fact]
    public void ShakeJittersForItsDurationThenReturns()
    {
        CameraMovement move = StartBattle();
        Run("wait 2.6");
        Vector3 p = Cam.position;
        move.shakeDuration = 0.5f;
        move.CameraShake();
        float most = 0;
        // 24 frames is less than the 0.5 s duration at 60 per second, so the shake is still
        // running when the loop ends.
        for (int i = 0; i < 24; i++)
        {
            Engine.Frame();
            most = System.Math.Max(most, (Cam.position - p).magnitude);
        }
        Assert.InRange(most, 0.05f, 0.7f);
        Assert.True(move.shaketrue);
        // 0.2 s more passes the duration, and the camera returns exactly to its pre-shake
        // position.
        Run("wait 0.2");
        Assert.False(move.shaketrue);
        Assert.Equal(p, Cam.position);
    }
}
