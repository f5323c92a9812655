/*
 * Drives the hero, the first-person rig and the arena spawner frame by frame. Each test sets Input
 * by hand, advances time with World.Step or World.Run, then checks positions, angles, animator
 * state and spawned clones. Expected numbers are rate times held seconds, so changing a speed or
 * rate breaks the matching assertion.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using Xunit;

public class HeroTests : Frames
{
    readonly HouZiConttol houZi;
    readonly Animator ani;

    public HeroTests()
    {
        Program.BuildHero("Bullet");
        houZi = Program.hero.GetComponent<HouZiConttol>();
        ani = Program.hero.GetComponent<Animator>();
    }

    [Fact]
    public void Walks_by_the_camera_yaw_turning_to_its_heading_and_lands_on_the_floor()
    {
        // At camera yaw 90, forward input points along +x, so 1 s at 6 units a second ends at x 6,
        // with the hero facing 90.
        Program.turned.rotation = Quaternion.Euler(0, 90, 0);
        Input.SetAxis("Vertical", 1);
        World.Run(1);
        var t = Program.hero.transform;
        Assert.Equal(6, t.position.x, 0.01f);
        Assert.Equal(0, t.position.y);
        Assert.Equal(90, t.eulerAngles.y, 0.5f);
        Assert.True(ani.GetBool("IsMove"));

        // Holding the left button, it moves the new way but keeps its facing.
        Input.SetAxis("Vertical", 0);
        // At that yaw, Horizontal 1 points to -z, so 0.5 s gives z -3.
        Input.SetAxis("Horizontal", 1);
        Input.SetMouseButton(0, true);
        World.Run(0.5f);
        Assert.Equal(-3, t.position.z, 0.01f);
        Assert.Equal(90, t.eulerAngles.y, 0.5f);
    }

    [Fact]
    public void Dash_needs_10_spends_10_once_per_press_and_refills_3_a_second()
    {
        World.Run(0.5f);
        Input.SetKey(KeyCode.Space, true);
        World.Run(0.2f);
        Assert.Equal("Dash", ani.stateName);
        // This reads as a full 15, less the cost of 10, plus 0.2 s of refill at 3 a second; the
        // 0.07 tolerance allows for frame steps.
        Assert.Equal(5 + 0.2f * 3, houZi.currentDash, 0.07f);
        var effect = Assert.Single(Clones("DashEffect"));
        Assert.Contains(effect.transform, Program.hero.transform.Cast<Transform>());
        Assert.Equal(0.02f, effect.transform.position.y - Program.hero.transform.position.y, 0.001f);

        Input.SetKey(KeyCode.Space, false);
        World.Step();
        Assert.False(ani.GetBool("IsDash"));
        // A fresh press fails while currentDash is still under 10, so there is no second dash and
        // no second effect.
        Input.SetKey(KeyCode.Space, true);
        World.Step();
        Assert.False(ani.GetBool("IsDash"));
        Assert.Single(Clones("DashEffect"));

        Input.SetKey(KeyCode.Space, false);
        float before = houZi.currentDash;
        World.Run(1);
        Assert.Equal(before + 3, houZi.currentDash, 0.07f);
        // Five more seconds at 3 a second would pass 15, so the range shows the meter capped at
        // 15.
        World.Run(5);
        Assert.InRange(houZi.currentDash, 15, 15.07f);
    }

    [Fact]
    public void A_click_attacks_and_shoots_the_ground_wave()
    {
        World.Run(0.5f);
        Input.SetMouseButton(0, true);
        World.Step();
        Assert.Equal("Attack", ani.stateName);
        // One frame of clicking gives a single LieDi with dam 10, placed at DamShootPos; positions
        // are compared as printed strings.
        var wave = Assert.Single(Clones("LieDi"));
        Assert.Equal(10, wave.GetComponent<Destory>().dam);
        Assert.Equal(houZi.DamShootPos.position.ToString(), wave.transform.position.ToString());
    }

    [Fact]
    public void Layer_7_hits_cost_1_minus_Shild_flash_the_volume_and_kill_at_0()
    {
        World.Run(0.5f);
        var volume = houZi.Volum.GetComponent<Volume>();
        // Drops a Spike with a collider on the hero's spot in the given layer, then steps one
        // frame so the contact is handled.
        GameObject Hit(bool trigger, int layer = 7)
        {
            var spike = Program.Thing("Spike", null, Program.hero.transform.position, layer);
            spike.AddComponent<Collider>().isTrigger = trigger;
            World.Step();
            return spike;
        }
        // One hit takes health from 10 to 9, and the Health slider mirrors it; the volume weight
        // flashes above 0.9 and decays to 0.16–0.2 within a second.
        Hit(false);
        Assert.Equal(9, houZi.currentHealth);
        Assert.Equal(9, houZi.Health.value);
        Assert.True(volume.weight > 0.9f);
        World.Run(1);
        Assert.InRange(volume.weight, 0.16f, 0.2f);

        Hit(true);
        Assert.Equal(8, houZi.currentHealth);
        // Trigger colliders on layer 7 hurt too; layer 0 does not.
        Hit(false, 0);
        Assert.Equal(8, houZi.currentHealth);

        // Shild 1 makes the cost 1 - 1 = 0, and the volume does not flash.
        houZi.setShild(1);
        World.Run(1);
        float weight = volume.weight;
        Hit(false);
        Assert.Equal(8, houZi.currentHealth);
        Assert.Equal(weight, volume.weight);

        houZi.setShild(0);
        // At 1 health, a hit shows Lose at once; Dead follows a frame later, and movement input is
        // ignored after that.
        houZi.currentHealth = 1;
        Hit(false);
        Assert.True(houZi.Lose.activeSelf);
        World.Step();
        Assert.Equal("Dead", ani.stateName);
        var at = Program.hero.transform.position;
        Input.SetAxis("Vertical", 1);
        World.Run(0.5f);
        Assert.Equal(at.ToString(), Program.hero.transform.position.ToString());
    }

    [Fact]
    public void Escape_reloads_scene_0()
    {
        // Escape must rebuild scene 0 through this builder. It destroys the old hero, so Unity's
        // bool check turns false, and leaves exactly one Player.
        SceneManager.AddScene(0, () => Program.BuildHero("Bullet"));
        World.Run(0.1f);
        var first = Program.hero;
        Input.SetKey(KeyCode.Escape, true);
        World.Step();
        Assert.False(first);
        Assert.True(Program.hero);
        Assert.Single(World.Objects, o => o.tag == "Player");
    }

    [Fact]
    public void Look_clamps_the_pitch_yaws_the_player_and_finds_the_weapon()
    {
        var look = Camera.main.GetComponent<Look>();
        World.Step();
        Assert.Same(World.Objects.Single(o => o.tag == "Wapen").GetComponent<Animator>(), look.WapenAni);
        Input.SetAxis("Mouse Y", 1);
        // Holding Mouse Y for a second clamps the pitch at 270, which is -90. Then 0.5 of Mouse X
        // for 0.2 s gives 30 degrees, or 300 per axis unit per second.
        World.Run(1);
        Assert.Equal(270, look.transform.eulerAngles.x, 0.5f);
        Input.SetAxis("Mouse Y", 0);
        Input.SetAxis("Mouse X", 0.5f);
        World.Run(0.2f);
        Assert.Equal(30, look.player.eulerAngles.y, 0.5f);
    }

    [Fact]
    public void The_afterimage_fades_with_the_time_left_and_goes_at_deleteTime()
    {
        // CC is 0.5 after 1 s of a roughly 2 s life; the ghost survives 1.98 s and is gone on the
        // next step.
        var ghost = World.Objects.Single(o => o.GetComponent<GhostItem>()).GetComponent<GhostItem>();
        World.Run(1);
        Assert.Equal(0.5f, ghost.meshRenderer.material.GetFloat("CC"), 0.001f);
        World.Run(0.98f);
        Assert.True(ghost);
        World.Step();
        Assert.False(ghost);
    }
}

public class FirstPersonTests : Frames
{
    readonly GameObject rig;

    public FirstPersonTests()
    {
        Program.BuildQingLong();
        rig = Program.hero;
    }

    [Fact]
    public void Walks_and_jumps_about_jumpHeight_only_from_the_ground()
    {
        // A layer-6 ground sits at the origin; after a one-frame press, the rig must be back at y
        // 0 within a second.
        Program.Thing("Ground", null, Vector3.zero, 6).AddComponent<Collider>();
        Input.SetButton("Jump", true);
        World.Step();
        Input.SetButton("Jump", false);
        World.Run(1);
        Assert.Equal(0, rig.transform.position.y);

        Input.SetButton("Jump", true);
        float top = 0;
        // Jump is held only for the first of 100 steps; Clamp(y, top, 100) keeps the running peak.
        for (int i = 0; i < 100; i++)
        {
            World.Step();
            Input.SetButton("Jump", false);
            top = Mathf.Clamp(rig.transform.position.y, top, 100);
        }
        Assert.InRange(top, 1.8f, 2.05f);
        Assert.Equal(0, rig.transform.position.y);

        // 0.5 s at full Vertical gives z 6, which is 12 units a second.
        Input.SetAxis("Vertical", 1);
        World.Run(0.5f);
        Assert.Equal(6, rig.transform.position.z, 0.01f);
    }

    [Fact]
    public void LookWithMouse_clamps_the_pitch_and_yaws_the_body()
    {
        var cam = Camera.main.transform;
        Input.SetAxis("Mouse Y", -1);
        // The pitch clamps at 90, looking down; Mouse X 1 for 0.5 s gives 50 degrees, or 100 per
        // axis unit per second.
        World.Run(1);
        Assert.Equal(90, cam.eulerAngles.x, 0.5f);
        Input.SetAxis("Mouse Y", 0);
        Input.SetAxis("Mouse X", 1);
        World.Run(0.5f);
        Assert.Equal(50, rig.transform.eulerAngles.y, 0.5f);
    }

    [Fact]
    public void Shoot_turns_to_the_camera_yaw_and_animates_while_held()
    {
        var body = Program.Thing("Arms");
        var cam = Program.Thing("Cam");
        cam.transform.rotation = Quaternion.Euler(0, 90, 0);
        var pos = Program.Thing("wapenPos");
        var gun = Program.Thing("Gun", pos.transform).AddComponent<Animator>();
        // Shoot is wired by hand: it copies cam's yaw and toggles IsShoot on the Animator under
        // wapenPos while the button is held.
        var shoot = body.AddComponent<Shoot>();
        shoot.cam = cam.transform;
        shoot.wapenPos = pos;
        Input.SetMouseButton(0, true);
        World.Run(1);
        Assert.Equal(90, body.transform.eulerAngles.y, 0.5f);
        Assert.True(gun.GetBool("IsShoot"));
        Input.SetMouseButton(0, false);
        World.Step();
        Assert.False(gun.GetBool("IsShoot"));
    }

    [Fact]
    public void ShuangChi_swaps_guns_on_scroll_and_hangs_small_copies_until_the_slots_are_full()
    {
        var shuangChi = rig.GetComponent<ShuangChi>();
        List<GameObject> guns = shuangChi.Gun;
        var (gun0, gun1) = (guns[0], guns[1]);
        World.Step();
        Assert.False(gun1.activeSelf);
        // Scrolling down reorders Gun so that gun1 comes first and is the only active gun.
        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        World.Step();
        Input.SetAxis("Mouse ScrollWheel", 0);
        Assert.Same(gun1, guns[0]);
        Assert.True(gun1.activeSelf);
        Assert.False(gun0.activeSelf);

        // Three Q presses yield only two Gun1 copies, one under each GunPos slot, each at scale
        // 0.2.
        for (int i = 0; i < 3; i++)
        {
            Input.SetKey(KeyCode.Q, true);
            World.Step();
            Input.SetKey(KeyCode.Q, false);
            World.Step();
        }
        var copies = Clones("Gun1");
        Assert.Equal(2, copies.Length);
        for (int i = 0; i < 2; i++)
        {
            Assert.Contains(copies[i].transform, shuangChi.GunPos[i].Cast<Transform>());
            Assert.Equal(0.2f, copies[i].transform.localScale.x, 0.001f);
        }
    }
}

public class ArenaTests : Frames
{
    [Fact]
    public void SceneSpawner_lays_2W_by_2H_tiles_with_two_wall_blocks_on_each_edge_cell()
    {
        var spawner = Program.Thing("SceneSpawner").AddComponent<SceneSpawner>();
        spawner.Grounds = new List<GameObject> { Program.Prefab("Ground", 0.5f, false, 6) };
        spawner.Walls = new List<GameObject> { Program.Prefab("Wall", 0.5f, false, 0) };
        spawner.W = 2;
        spawner.H = 3;
        // W 2 and H 3 give a 4 by 6 grid of 24 tiles. Its 16 edge cells get two wall blocks each,
        // half of them at y 2, and none sits at x 0, z 0.
        World.Step();
        Assert.Equal(24, Clones("Ground").Length);
        var walls = Clones("Wall");
        Assert.Equal(32, walls.Length);
        Assert.Equal(16, walls.Count(w => w.transform.position.y == 2));
        Assert.DoesNotContain(walls, w => w.transform.position.x == 0 && w.transform.position.z == 0);
    }
}
