/*
 * Tests the boss. Each test builds it through Program and steps once, then calls its attack
 * methods directly or lets time run. The checks count the named clones and read the velocities
 * left behind. Health starts at 50, and each hero bullet costs 10.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NianShouTests : Frames
{
    readonly NianShou nianShou;

    public NianShouTests()
    {
        Program.BuildNianShou();
        nianShou = Program.boss.GetComponent<NianShou>();
        World.Step();
    }

    /// <summary>
    /// Clones the hero's bullet prefab onto the boss so that the next step registers a hit.
    /// </summary>
    void Hit() => Object.Instantiate(Program.hero.GetComponent<HouZiConttol>().DamShoot, Program.boss.transform.position, Quaternion.identity);

    static Vector3[] Velocities(string name) => Clones(name).Select(o => o.GetComponent<Rigidbody>().velocity).ToArray();

    [Fact]
    public void ShootSmallFireBall_fires_a_full_ring_of_24_at_20()
    {
        // 24 balls at speed 20, each 15 degrees from the last, summing to zero as a full ring
        // does.
        nianShou.ShootSmallFireBall();
        var v = Velocities("SmallFierBall");
        Assert.Equal(24, v.Length);
        Assert.All(v, x => Assert.Equal(20, x.magnitude, 0.001f));
        Assert.All(v.Skip(1), (x, i) => Assert.Equal(15, Vector3.Angle(v[i], x), 0.01f));
        Assert.Equal(0, v.Aggregate((a, b) => a + b).magnitude, 0.001f);
    }

    [Fact]
    public void ShootBigFireBall_only_below_half_and_above_0()
    {
        // 25 is not below half of 50, and 0 means dead, so only the call at 24 fires.
        foreach (int health in new[] { 25, 0 })
        {
            nianShou.currentHealth = health;
            nianShou.ShootBigFireBall();
        }
        Assert.Empty(Clones("BigFierBall"));
        nianShou.currentHealth = 24;
        nianShou.ShootBigFireBall();
        Assert.Equal(24, Clones("BigFierBall").Length);
    }

    [Fact]
    public void Fans_grow_after_the_first_hit_and_nothing_fires_at_0()
    {
        // Ball speed is half the boss–hero distance, so the balls reach the hero's spot in 2 s.
        // The balls sit 30 degrees apart, and the arrows 120 degrees apart.
        nianShou.ShootHuo();
        var v = Velocities("FireBall");
        float distance = Vector3.Distance(Program.boss.transform.position, Program.hero.transform.position);
        Assert.Equal(3, v.Length);
        Assert.All(v, x => Assert.Equal(distance / 2, x.magnitude, 0.001f));
        Assert.Equal(30, Vector3.Angle(v[0], v[1]), 0.01f);
        nianShou.ShootSanSheJianTou();
        var arrows = Clones("SanSheJianTou").Select(o => o.transform.forward).ToArray();
        Assert.Equal(3, arrows.Length);
        Assert.Equal(120, Vector3.Angle(arrows[0], arrows[1]), 0.01f);
        Assert.Equal(120, Vector3.Angle(arrows[0], arrows[2]), 0.01f);
        nianShou.ShootZhenDi();
        Assert.Single(Clones("ZhenDi"));

        // After the first hit, each fan has 4; at health 0, no attack adds anything.
        Hit();
        World.Step();
        nianShou.ShootHuo();
        nianShou.ShootSanSheJianTou();
        Assert.Equal(3 + 4, Clones("FireBall").Length);
        Assert.Equal(3 + 4, Clones("SanSheJianTou").Length);

        nianShou.currentHealth = 0;
        nianShou.ShootHuo();
        nianShou.ShootSanSheJianTou();
        nianShou.ShootZhenDi();
        Assert.Equal(7, Clones("FireBall").Length);
        Assert.Equal(7, Clones("SanSheJianTou").Length);
        Assert.Single(Clones("ZhenDi"));
    }

    [Fact]
    public void A_bullet_flying_in_costs_its_dam_with_a_popup_and_one_burst_below_half()
    {
        Program.bossAni.Play("Attack2");
        var boss = Program.boss.transform;
        Object.Instantiate(Program.hero.GetComponent<HouZiConttol>().DamShoot, boss.position + new Vector3(0, 1.6f, -8), Quaternion.identity);
        // The bullet, launched 8 behind and 1.6 up, must land within 0.5 s, and its -10 popup must
        // be gone within 0.4 s.
        Until(() => nianShou.currentHealth < 50, 0.5f);
        Assert.Equal(40, nianShou.currentHealth);
        Assert.Equal(40, nianShou.HealthSL.value);
        Assert.Empty(Clones("LieDi"));
        var popup = Assert.Single(Clones("DamText"));
        Assert.Equal("-10", popup.GetComponent<Text>().text);
        World.Run(0.4f);
        Assert.False(popup);

        // Three hits take health from 40 to 10. Crossing below 25 sets isChange and spawns a
        // single burst of 50 enegy.
        for (int i = 0; i < 3; i++)
        {
            Hit();
            World.Step();
        }
        Assert.Equal(10, nianShou.currentHealth);
        Assert.Equal(50, Clones("enegy").Length);
        Assert.True(nianShou.isChange);

        // The killing hit must restore a scale of one and a y of 1.2.
        boss.localScale = new Vector3(3, 3, 3);
        boss.position = new Vector3(boss.position.x, 4, boss.position.z);
        Hit();
        World.Step();
        Assert.Equal(0, nianShou.currentHealth);
        Assert.Equal(Vector3.one.ToString(), boss.localScale.ToString());
        Assert.Equal(1.2f, boss.position.y, 0.001f);
    }

    [Fact]
    public void SetXiT_pulls_the_player_at_10_a_second_until_SetXiF()
    {
        World.Run(0.5f);
        var player = Program.hero.transform;
        var at = player.position;
        // XiYin shows, and the player moves 5 in 0.5 s, which is 10 a second; SetXiF stops the
        // pull and hides XiYin.
        nianShou.SetXiT();
        Assert.True(nianShou.XiYin.activeSelf);
        World.Run(0.5f);
        Assert.Equal(5, Vector3.Distance(at, player.position), 0.05f);
        at = player.position;
        nianShou.SetXiF();
        World.Run(0.5f);
        Assert.Equal(at.ToString(), player.position.ToString());
        Assert.False(nianShou.XiYin.activeSelf);
    }

    [Fact]
    public void The_move_state_picks_an_attack_after_its_wait_and_the_attack_state_clears_it()
    {
        // Move holds past 3.9 s, then gives way within 1.2 s to one of Attack1–4, with attack
        // reset to 0.
        World.Run(3.9f);
        Assert.Equal("Move", Program.bossAni.stateName);
        Until(() => Program.bossAni.stateName != "Move", 1.2f);
        Assert.Matches("^Attack[1-4]$", Program.bossAni.stateName);
        Assert.Equal(0, Program.bossAni.GetInteger("attack"));
    }

    [Fact]
    public void The_attack_state_turns_toward_the_player()
    {
        World.Run(0.5f);
        // With the hero straight behind, the boss has turned 150 degrees after 1 s and faces the
        // hero 0.4 s later.
        Program.boss.transform.position = new Vector3(10, 0, 0);
        Program.boss.transform.rotation = Quaternion.identity;
        Program.hero.transform.position = new Vector3(10, 0, -10);
        Program.bossAni.Play("Attack2");
        World.Run(1);
        Assert.Equal(150, Vector3.Angle(Vector3.forward, Program.boss.transform.forward), 1);
        World.Run(0.4f);
        Assert.Equal(0, Vector3.Angle(-Vector3.forward, Program.boss.transform.forward), 0.5f);
    }

    [Fact]
    public void A_fireball_burns_the_ground_only()
    {
        var ground = Program.Thing("Ground", null, new Vector3(30, 0, 0), 6, "Ground");
        ground.AddComponent<Collider>();
        Program.Thing("Wall", null, new Vector3(30, 3, 0)).AddComponent<Collider>();
        // Spawned inside a wall collider, the ball must outlive that frame, then vanish within a
        // second, leaving one Fire at y 0.5.
        var ball = Object.Instantiate(nianShou.FireBall, new Vector3(30, 3, 0), Quaternion.identity);
        World.Step();
        Assert.True(ball);
        Until(() => !ball, 1);
        var fire = Assert.Single(Clones("Fire"));
        Assert.Equal(0.5f, fire.transform.position.y);
        Assert.Single(Clones("FirePartical"));
    }

    [Fact]
    public void Arrows_fire_every_0_2_s_and_turn_off_the_player_line_every_2_s()
    {
        var arrow = Object.Instantiate(nianShou.SanSheJianTou, new Vector3(20, 0, 0), Quaternion.identity);
        // Five JianTouDan in a second means one every 0.2 s.
        World.Step();
        World.Run(1);
        Assert.Equal(5, Clones("JianTouDan").Length);
        Assert.Equal(10, arrow.GetComponent<Rigidbody>().velocity.magnitude, 0.001f);
        World.Run(1.1f);
        var toPlayer = Flat(Program.hero.transform.position - arrow.transform.position);
        // Range(-3, 6) gives -3 to 2; the forward must lie within 2 degrees of the flat to-player
        // line skewed by one of these offsets.
        Assert.Contains(Enumerable.Range(-3, 6), x => Vector3.Angle(toPlayer + new Vector3(x, 0, x), arrow.transform.forward) < 2);
    }
}
