/*
 * Tests that build a boss or hero with the Program builders, step the stub World frame by frame
 * and check what results: clone counts, velocities, headings, health and animator state names.
 * Times are seconds passed to World.Run, which steps 0.02 s frames while the elapsed time is more
 * than 1e-4 short of the target, so 0.44 s is 22 frames and 0.24 s is 12. Each fixture builds its
 * scene in the constructor or at the top of its test, and a boss's attack methods are often called
 * directly to bypass its state machine.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShaChongTests : Frames
{
    readonly ShaChong shaChong;

    public ShaChongTests()
    {
        Program.BuildShaChong();
        shaChong = Program.boss.GetComponent<ShaChong>();
        // One frame makes World.Step run Start on each new behaviour, so the tests can then call
        // the boss's methods directly on a started script.
        World.Step();
    }

    void Hit()
    {
        // The hero's DamShoot is placed on the boss itself, so the frame stepped next has
        // Physics.Step find the overlap and send the enter message; in the health test each such
        // hit costs 10.
        Object.Instantiate(Program.hero.GetComponent<HouZiConttol>().DamShoot, Program.boss.transform.position, Quaternion.identity);
        World.Step();
    }

    [Fact]
    public void Ring_attacks_add_the_fire_ring_below_half_and_the_spread_widens_after_the_change()
    {
        shaChong.ShootTantiao();
        Assert.Single(Clones("ZuanDi"));
        var ring = Clones("Tantiao").Select(o => o.GetComponent<Rigidbody>().velocity).ToArray();
        Assert.Equal(24, ring.Length);
        // 0.8660254 is cos 30°, so the expected y is 20·sin 15°, about 5.18: all 24 ring shots
        // leave at speed 20 and the same upward slope, and their x parts cancel because they are
        // spread evenly round the circle.
        Assert.All(ring, v => Assert.Equal(20 * Mathf.Sqrt(0.5f - 0.5f * 0.8660254f), v.y, 0.01f));
        Assert.Equal(0, ring.Aggregate((a, b) => a + b).x, 0.01f);
        shaChong.ShootShiZi();
        Assert.Single(Clones("ShiZi"));
        Assert.Equal(2, Clones("ZuanDi").Length);
        Assert.Empty(Clones("Huotuan"));
        shaChong.ShootBaoZha();
        Assert.Single(Clones("BaoZha"));

        // Earlier hits put health at 40, 30 and 20, and the change happens between 30 and 20; 26
        // is still above it, so one hit of 10 takes it to 16 and triggers the change before the
        // second-phase counts are taken.
        shaChong.currentHealth = 26;
        Hit();
        int fire = Clones("Huotuan").Length;
        shaChong.ShootTantiao();
        // Below half every ring and cross attack adds 36 fire balls on top of its usual shots, and
        // BaoZha fires 4 shots instead of 1.
        Assert.Equal(fire + 36, Clones("Huotuan").Length);
        shaChong.ShootShiZi();
        Assert.Equal(fire + 72, Clones("Huotuan").Length);
        int shots = Clones("BaoZha").Length;
        shaChong.ShootBaoZha();
        Assert.Equal(shots + 4, Clones("BaoZha").Length);

        shaChong.SetTuDuiT();
        Assert.True(shaChong.Tudui.activeSelf);
        shaChong.SetTuDuiF();
        Assert.False(shaChong.Tudui.activeSelf);
    }

    [Fact]
    public void A_SlefBullet_hit_costs_dam_changes_once_below_half_and_kills_below_0()
    {
        Hit();
        Assert.Equal(40, shaChong.currentHealth);
        Assert.Equal(40, shaChong.HealthSL.value);
        Assert.Equal("-10", Assert.Single(Clones("DamText")).GetComponent<Text>().text);
        Hit();
        // At 30 health the boss has not changed yet, so the glow stays dim.
        Assert.False(Program.bossAni.GetBool("IsChange"));
        Assert.All(shaChong.Faguang, f => Assert.Equal("Dim", f.GetComponent<MeshRenderer>().material.name));
        Hit();
        Assert.Equal(20, shaChong.currentHealth);
        Assert.True(shaChong.isChange);
        Assert.Equal("Change", Program.bossAni.stateName);
        Assert.All(shaChong.Faguang, f => Assert.Equal("Glow", f.GetComponent<MeshRenderer>().material.name));
        // The change spawns 50 energy clones once; the two later hits at 10 and 0 health add none.
        Assert.Equal(50, Clones("enegy").Length);
        Hit();
        Hit();
        Assert.Equal(50, Clones("enegy").Length);
        Assert.Equal(0, shaChong.currentHealth);
        // At exactly 0 the boss survives; only a hit that takes it below 0 destroys it.
        Assert.True(shaChong);
        Hit();
        Assert.False(shaChong);
    }

    [Fact]
    public void States_move_then_attack_2_or_3_burrow_surface_and_change()
    {
        var ani = Program.bossAni;
        float waited = Until(() => ani.stateName != "Move", 2.2f);
        // The first move lasts from about 1 s to 2.1 s, and either attack can follow.
        Assert.InRange(waited, 0.98f, 2.1f);
        Assert.Contains(ani.stateName, new[] { "PenShe", "ZuanDi" });

        ani.Play("ZuanDi");
        Assert.Equal(0, ani.GetInteger("attack"));
        // Counted from the Play call, the burrow still holds at 3.9 s and surfaces by 5.1 s, after
        // which the ChuTu flag has been reset.
        World.Run(3.9f);
        Assert.Equal("ZuanDi", ani.stateName);
        Until(() => ani.stateName == "ChuTu", 1.2f);
        Assert.False(ani.GetBool("ChuTu"));

        ani.SetBool("IsChange", true);
        World.Step();
        Assert.Equal("Change", ani.stateName);
        // The change state returns to Move within 2.1 s and clears IsChange on the way.
        Until(() => ani.stateName == "Move", 2.1f);
        Assert.False(ani.GetBool("IsChange"));
    }
}

public class ProjectileTests : Frames
{
    [Fact]
    public void The_ground_wave_runs_at_30_for_a_second_slows_and_goes_at_0()
    {
        Program.BuildHero("Bullet");
        var wave = Object.Instantiate(Program.hero.GetComponent<HouZiConttol>().DamShoot, new Vector3(0, 5, 0), Quaternion.identity);
        var body = wave.GetComponent<Rigidbody>();
        World.Run(1);
        // The ground wave holds 30 along z for the first second, is down to about 20 after two,
        // still exists at 3.9 s and is gone by 4.1 s.
        Assert.Equal(30, body.velocity.z, 0.01f);
        World.Run(1);
        Assert.Equal(20, body.velocity.z, 0.3f);
        World.Run(1.9f);
        Assert.True(wave);
        World.Run(0.2f);
        Assert.False(wave);
    }

    [Fact]
    public void Ice_homes_drops_Collis_and_stops_while_JianTou_steers_to_the_player_on_the_flat()
    {
        Program.BuildJiXieHuangHou();
        var arm = Program.boss.transform.GetChild(0).GetComponent<JXHH_ARM>();
        Object.Destroy(Program.boss);
        var shot = Object.Instantiate(arm.ZiMu, new Vector3(0, 3, 30), Quaternion.Euler(0, 200, 0));
        var arrow = Object.Instantiate(arm.ZhuiZong, new Vector3(20, 0, 0), Quaternion.identity);
        var body = shot.GetComponent<Rigidbody>();
        // After 1.1 s the homing shot has dropped two Collis clones and points at the hero within
        // 1°.
        World.Run(1.1f);
        Assert.Equal(2, Clones("Collis").Length);
        Assert.True(Vector3.Angle(Program.hero.transform.position - shot.transform.position, shot.transform.forward) < 1);
        World.Run(0.4f);
        // The arrow steers on the horizontal plane only: its forward has no y part and its speed
        // stays 10.
        Assert.True(Vector3.Angle(Flat(Program.hero.transform.position - arrow.transform.position), arrow.transform.forward) < 3);
        Assert.Equal(0, arrow.transform.forward.y, 0.001f);
        Assert.Equal(10, arrow.GetComponent<Rigidbody>().velocity.magnitude, 0.001f);
        World.Run(1.4f);
        // The shot keeps 20 at 2.5 s, slows to about 17 by 3.6 s, still exists at 10.1 s and is
        // gone by 10.6 s.
        Assert.Equal(20, body.velocity.magnitude, 0.01f);
        World.Run(1.1f);
        Assert.Equal(17, body.velocity.magnitude, 0.1f);
        World.Run(6.5f);
        Assert.True(shot);
        World.Run(0.5f);
        Assert.False(shot);
    }

    [Fact]
    public void ShiZi_fires_a_cross_of_four_every_0_2_s()
    {
        Program.BuildShaChong();
        var shiZi = Object.Instantiate(Program.boss.GetComponent<ShaChong>().ShiZi, new Vector3(30, 1, 0), Quaternion.identity);
        // 0.24 s covers one volley of four and 0.48 s two; with 90°, 180° and 90° to the first
        // shot, the four form a cross, each at speed 20.
        World.Run(0.24f);
        var v = Clones("DamMu").Select(o => o.GetComponent<Rigidbody>().velocity).ToArray();
        Assert.Equal(4, v.Length);
        Assert.Equal(new[] { 90f, 180, 90 }, v.Skip(1).Select(x => (float)System.Math.Round(Vector3.Angle(v[0], x))));
        Assert.All(v, x => Assert.Equal(20, x.magnitude, 0.01f));
        World.Run(0.24f);
        Assert.Equal(8, Clones("DamMu").Length);
    }

    [Fact]
    public void QingLong_yaws_to_Wkn_aims_5_above_and_fires_every_2_s()
    {
        Program.BuildQingLong();
        World.Step();
        Program.hero.transform.position = new Vector3(10, 0, 20);
        // With the hero at (10, 0, 20) the boss yaws to 90° without pitching, and no shot is fired
        // in the first 1.9 s.
        World.Run(1.9f);
        Assert.Empty(Clones("Danmu"));
        Assert.Equal(90, Program.boss.transform.eulerAngles.y, 0.5f);
        Assert.Equal(0, Program.boss.transform.eulerAngles.x, 0.5f);
        Until(() => Clones("Danmu").Length == 1, 0.2f);
        var shot = Clones("Danmu")[0].GetComponent<Rigidbody>().velocity;
        // The shot rises 2 for every 10 across, about 11.3° above level; a second shot follows
        // within the next 2.04 s.
        Assert.True(Vector3.Angle(new Vector3(10, 2, 0), shot) < 1);
        World.Run(2.04f);
        Assert.Equal(2, Clones("Danmu").Length);
    }
}

public class FlowerTests : Frames
{
    readonly ManTuoLuoHua flower;

    public FlowerTests()
    {
        Program.BuildManTuoLuoHua();
        flower = Program.boss.GetComponent<ManTuoLuoHua>();
        World.Step();
    }

    [Fact]
    public void Shoot_picks_ring_poison_or_leaf_and_the_diagonal_four_only_after_SetHalf()
    {
        World.Run(1);
        for (int i = 0; i < 30; i++) flower.shoot();
        // Each ring is 36 Huan and each poison cloud brings 18 DuCi, so the 30 calls must split
        // exactly into rings, poisons and leaves, and each kind must turn up at least once.
        int rings = Clones("Huan").Length / 36, poisons = Clones("DuWu").Length, leaves = Clones("yeZi").Length;
        Assert.True(rings > 0 && poisons > 0 && leaves > 0);
        Assert.Equal(30, rings + poisons + leaves);
        Assert.Equal(poisons * 18, Clones("DuCi").Length);
        Assert.Empty(Clones("HuaDan"));
        Assert.False(flower.XiYin.activeSelf);

        flower.SetHalf();
        for (int i = 0; i < 10; i++) flower.shoot();
        var four = Clones("HuaDan").Take(4).Select(o => o.GetComponent<Rigidbody>().velocity).ToArray();
        Assert.Equal(4, four.Length);
        // Equal |x| and |z| mean the first four HuaDan fly on the diagonals, each at speed 10.
        Assert.All(four, v => Assert.Equal(System.Math.Abs(v.x), System.Math.Abs(v.z), 0.01f));
        Assert.All(four, v => Assert.Equal(10, v.magnitude, 0.01f));
        Assert.True(flower.XiYin.activeSelf);
        var at = Program.hero.transform.position;
        World.Run(0.5f);
        // The active XiYin pulls the hero 5 units in 0.5 s, a rate of 10 per second.
        Assert.Equal(5, Vector3.Distance(at, Program.hero.transform.position), 0.05f);

        flower.setFemaleT();
        Assert.True(flower.Female.activeSelf);
    }

    [Fact]
    public void The_wait_states_trigger_attacks_and_relay_to_hua_in_the_second_phase_and_death()
    {
        var ani = Program.bossAni;
        var hua = World.Objects.Single(o => o.tag == "hua").GetComponent<Animator>();
        // In the first phase the wait state leads to Attack while hua stays Idle; in the second,
        // Attack2 also sets hua to Attack, and Dead reaches hua within one frame.
        World.Run(1.9f);
        Assert.Equal("DaiJi", ani.stateName);
        Until(() => ani.stateName == "Attack", 1.2f);
        Assert.Equal("Idle", hua.stateName);

        ani.Play("DaiJi2");
        Until(() => ani.stateName == "Attack2", 2.1f);
        Assert.Equal("Attack", hua.stateName);

        ani.Play("Dead");
        World.Step();
        Assert.Equal("Dead", hua.stateName);
    }
}

public class QueenTests : Frames
{
    readonly JXHH_ARM arm;

    public QueenTests()
    {
        Program.BuildJiXieHuangHou();
        arm = Program.boss.transform.GetChild(0).GetComponent<JXHH_ARM>();
        World.Step();
    }

    static float Yaw(Quaternion q)
    {
        var f = q * Vector3.forward;
        // Heading about the y axis in degrees: 0 along +z and 90 along +x, taken from where the
        // rotation sends forward.
        return Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg;
    }

    [Fact]
    public void Arm_attack_modes_fire_volleys_every_0_2_s_and_spin_until_ended()
    {
        // Six calls leave attackNum at 1, so it is not a plain count of calls; every attack puts
        // out rays in pairs, the first parented under LeftHandPos[0].
        for (int i = 0; i < 6; i++) arm.Attack1();
        Assert.Equal(1, arm.attackNum);
        int rays = Clones("Ray").Length;
        Assert.True(rays > 0 && rays % 2 == 0);
        Assert.Contains(Clones("Ray")[0].transform, arm.LeftHandPos[0].Cast<Transform>());
        float yaw = Yaw(arm.transform.localRotation);
        World.Run(0.44f);
        Assert.Equal(4, Clones("Normal").Length);
        // In 22 frames the arm fires two volleys of two Normal shots and turns 1.2° a frame, 26.4°
        // in all; after Attack1F neither the shot count nor the yaw moves any further.
        Assert.Equal(yaw + 1.2f * 22, Yaw(arm.transform.localRotation), 0.1f);
        arm.Attack1F();
        World.Run(0.44f);
        Assert.Equal(4, Clones("Normal").Length);
        Assert.Equal(yaw + 1.2f * 22, Yaw(arm.transform.localRotation), 0.1f);

        arm.Attack5T();
        World.Run(0.44f);
        var volley = Clones("Normal").Skip(4).Take(2).Select(b => b.GetComponent<Rigidbody>().velocity.ToString()).ToArray();
        // Attack5 fires pairs with equal velocities, four more in 0.44 s, and Attack5F stops it;
        // Attack3 likewise fires four ZhuiZong until Attack3F.
        Assert.Equal(volley[0], volley[1]);
        Assert.Equal(8, Clones("Normal").Length);
        arm.Attack5F();
        World.Run(0.44f);
        Assert.Equal(8, Clones("Normal").Length);

        arm.Attack3T();
        World.Run(0.44f);
        Assert.Equal(4, Clones("ZhuiZong").Length);
        arm.Attack3F();
        World.Run(0.44f);
        Assert.Equal(4, Clones("ZhuiZong").Length);

        arm.Attack2();
        var ziMu = Assert.Single(Clones("ZiMu"));
        // Attack2 fires a single ZiMu at 15 along FrontPos, and Attack4 places its second RayShort
        // at RightHandPos[1].
        Assert.Equal((arm.FrontPos.forward * 15).ToString(), ziMu.GetComponent<Rigidbody>().velocity.ToString());
        arm.Attack4();
        var shorts = Clones("RayShort");
        Assert.Equal(2, shorts.Length);
        Assert.Equal(arm.RightHandPos[1].position.ToString(), shorts[1].transform.position.ToString());
    }

    [Fact]
    public void The_idle_state_slows_the_body_the_move_state_picks_an_attack_and_the_body_faces_the_player()
    {
        var ani = Program.bossAni;
        var body = Program.boss.GetComponent<Rigidbody>();
        World.Run(0.5f);
        Assert.Equal("Idel", ani.stateName);
        // In idle the body slows almost to rest without quite stopping; one frame into Move it is
        // above speed 1.
        Assert.InRange(body.velocity.magnitude, 0.001f, 0.1f);
        Until(() => ani.stateName == "Move", 0.6f);
        World.Step();
        Assert.True(body.velocity.magnitude > 1);
        World.Run(1.3f);
        var to = Program.hero.transform.position - Program.boss.transform.position;
        // After 1.3 s of Move the body faces the hero on the flat within 2°; Move lasts about 1.9
        // to 2.1 s, then one of the five attacks runs and the body is back in Idel within 3.1 s,
        // with attack reset to 0.
        Assert.True(Vector3.Angle(Flat(to), Program.boss.transform.forward) < 2);
        World.Run(0.6f);
        Assert.Equal("Move", ani.stateName);
        Until(() => ani.stateName != "Move", 0.2f);
        Assert.Matches("^Attack[1-5]$", ani.stateName);
        Until(() => ani.stateName == "Idel", 3.1f);
        Assert.Equal(0, ani.GetInteger("attack"));
    }
}

public class KnightTests : Frames
{
    [Fact]
    public void QiShi_falls_walks_forward_turns_to_the_player_and_picks_attack_1_to_3()
    {
        Program.BuildQiShi();
        var knight = Program.boss.transform;
        World.Run(1);
        // After a second the knight has landed on y = 0, then covers 2 units in 0.5 s, a speed of
        // 4, while turning to the hero.
        Assert.Equal(0, knight.position.y);
        var at = knight.position;
        World.Run(0.5f);
        Assert.Equal(2, Vector3.Distance(at, knight.position), 0.1f);
        Assert.True(Vector3.Angle(Flat(Program.hero.transform.position - knight.position), knight.forward) < 2);
        World.Run(2.3f);
        Assert.Equal("Move", Program.bossAni.stateName);
        // Move is still running 3.8 s in and ends within the next 0.3 s with one of the three
        // attacks.
        Until(() => Program.bossAni.stateName != "Move", 0.3f);
        Assert.Matches("^Attack[1-3]$", Program.bossAni.stateName);
    }
}
