// The start: plays the engine's part for one level. Scenes, prefabs and animator controllers are editor
// assets, so each level is built here from blank placeholder objects, as the scene would hold them,
// then about 20 s of frames run with scripted input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Maps the name given on the command line to the builder for that level; Build calls it after
    /// the spawner shared by all levels, and Main lists these keys when the name is unknown.
    /// </summary>
    static readonly Dictionary<string, System.Action> Levels = new Dictionary<string, System.Action>
    {
        ["NianShou"] = BuildNianShou,
        ["ShaChong"] = BuildShaChong,
        ["ManTuoLuoHua"] = BuildManTuoLuoHua,
        ["JiXieHuangHou"] = BuildJiXieHuangHou,
        ["QiShi"] = BuildQiShi,
        ["QingLong"] = BuildQingLong,
    };

    /// <summary>
    /// The builders set these and Play, Print and Main read them; tests such as boss ? … use
    /// Object's bool conversion, so a destroyed boss reads as gone even though the field still
    /// holds it.
    /// </summary>
    internal static GameObject hero, boss, lose;
    /// <summary>
    /// The transform whose yaw Play steers against: the camera rig in the monkey levels, the hero
    /// itself in QingLong.
    /// </summary>
    internal static Transform turned;
    /// <summary>
    /// The boss's Animator, for Print's state column; QingLong sets it to null, so that column
    /// shows "-".
    /// </summary>
    internal static Animator bossAni;
    /// <summary>
    /// Time.time when Build last ran; the ManTuoLuoHua builder copies it so its timed transitions
    /// count from that build.
    /// </summary>
    static float levelStart;

    static int Main(string[] args)
    {
        // With no argument the NianShou level is played.
        string level = args.Length > 0 ? args[0] : "NianShou";
        if (!Levels.ContainsKey(level))
        {
            System.Console.Error.WriteLine("levels: " + string.Join(", ", Levels.Keys));
            // An unknown name exits with 1 after listing the level names on standard error; a
            // played run returns 0.
            return 1;
        }
        // A fixed seed, so each run of a level makes the same Random choices.
        Random.InitState(1);
        // Scene index 0 is registered with the same build, so when the scene manager builds it
        // again this level is laid out anew with a fresh levelStart.
        SceneManager.AddScene(0, () => Build(level));
        Build(level);
        bool lost = false;
        // Play gets frame × Time.deltaTime, the time since the run began and not since levelStart,
        // so a rebuilt level meets the script where it left off.
        for (int frame = 1; frame <= 1000; frame++)
        {
            // Input is set before World.Step, so the scripts stepped in this frame read it.
            Play(frame * Time.deltaTime);
            World.Step();
            // lost holds the last seen state of the panel: the assignment inside the && runs only
            // when activeSelf has changed, and its new value decides the print. Hidden to shown
            // prints once, staying shown prints nothing, and shown to hidden just clears lost. A
            // null or destroyed panel fails the first test and is skipped.
            if (lose && lose.activeSelf != lost && (lost = lose.activeSelf)) System.Console.WriteLine("** YOU LOSE: the lose panel shows **");
            // A status report every 50th frame, 20 over the 1000 frames.
            if (frame % 50 == 0) Print();
        }
        return 0;
    }

    static void Build(string level)
    {
        levelStart = Time.time;
        // Only BuildHero sets a lose panel, so clearing it here keeps a level without one
        // (QingLong) from watching the previous level's panel.
        lose = null;
        System.Console.WriteLine($"== {level} level built at {Time.time:F2}s");
        // Every level gets a SceneSpawner with the same ground and wall prefabs and W and H both
        // 25.
        var spawner = Thing("SceneSpawner").AddComponent<SceneSpawner>();
        // The ground prefab has a 0.5 collider and no body, on layer 6, the layer that QingLong's
        // ground mask 1 << 6 selects.
        var ground = Prefab("Ground", 0.5f, false, 6);
        ground.tag = "Ground";
        spawner.Grounds = new List<GameObject> { ground };
        spawner.Walls = new List<GameObject> { Prefab("Wall", 0.5f, false, 0) };
        spawner.W = spawner.H = 25;
        // The level's own builder runs last, once the spawner exists.
        Levels[level]();
    }

    // Scripted input: walk, turn the mouse, dash, attack the boss, the first-person keys, and Escape near the end.
    static void Play(float t)
    {
        // Hunting runs from 6 s up to 17 s, and only while boss holds a live object; a destroyed
        // or missing boss ends it.
        bool hunt = t >= 6 && t < 17 && boss;
        float yaw = 0, distance = 0;
        if (hunt)
        {
            Vector3 to = boss.transform.position - hero.transform.position;
            // Heading from hero to boss minus the yaw of turned, wrapped into -180 to 180.
            // Atan2(x, z) measures the heading from +z toward +x, as eulerAngles.y does. Heading
            // 350 and yaw 10 give (340 + 540) % 360 - 180 = -20, a 20 degree turn the other way.
            yaw = ((Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg - turned.eulerAngles.y) % 360 + 540) % 360 - 180;
            distance = to.magnitude;
        }
        // && binds before || and both bind before ?:. So forward is pressed before 3 s, from 5 s
        // while not hunting, and while hunting only beyond 8 units from the boss; between 3 s and
        // 5 s the hero strafes instead.
        Input.SetAxis("Vertical", t < 3 || t >= 5 && !hunt || hunt && distance > 8 ? 1 : 0);
        Input.SetAxis("Horizontal", t >= 3 && t < 5 ? 1 : 0);
        // While hunting, the turn is the yaw error over 10, clamped to -1..1. An error of -20
        // degrees gives -1 and one of 5 degrees gives 0.5, so turning slows near the heading.
        Input.SetAxis("Mouse X", t >= 3 && t < 5 ? 0.5f : hunt ? Mathf.Clamp(yaw / 10, -1, 1) : 0);
        // A slight upward look from 3 s to 4 s.
        Input.SetAxis("Mouse Y", t >= 3 && t < 4 ? 0.05f : 0);
        // Space held twice, from 5 to 5.5 s and from 12 to 12.5 s.
        Input.SetKey(KeyCode.Space, t >= 5 && t < 5.5f || t >= 12 && t < 12.5f);
        // While hunting, the button is down only on frames whose t lies less than 0.01 s past a
        // multiple of 0.5 s, a short tap about twice a second; from 14 s to 15 s it is held.
        Input.SetMouseButton(0, hunt && t % 0.5f < 0.01f || t >= 14 && t < 15);
        // Two short Q presses at 10 s and 10.5 s, each lasting under 0.1 s.
        Input.SetKey(KeyCode.Q, t >= 10 && t < 10.1f || t >= 10.5f && t < 10.6f);
        // One short negative scroll step at 11 s.
        Input.SetAxis("Mouse ScrollWheel", t >= 11 && t < 11.02f ? -0.1f : 0);
        Input.SetButton("Jump", t >= 12 && t < 12.1f);
        // Escape for a few hundredths of a second at 18 s.
        Input.SetKey(KeyCode.Escape, t >= 18 && t < 18.02f);
    }

    static void Print()
    {
        // The bool conversion gives null for a destroyed or absent hero; without HouZiConttol
        // (QingLong) the hero text is empty.
        var houZi = hero ? hero.GetComponent<HouZiConttol>() : null;
        string heroText = houZi ? $"health {houZi.currentHealth} dash {houZi.currentDash:F1}" : "";
        var nianShou = boss ? boss.GetComponent<NianShou>() : null;
        var shaChong = boss ? boss.GetComponent<ShaChong>() : null;
        // Only NianShou and ShaChong bosses report health; the others show none.
        string health = nianShou ? $" health {nianShou.currentHealth}" : shaChong ? $" health {shaChong.currentHealth}" : "";
        string bossText = boss ? $"{boss.name} {boss.transform.position}{health} state {(bossAni ? bossAni.stateName : "-")}" : "boss gone";
        // Groups World.Objects by name and counts each group; copies carry "(Clone)" in their
        // names, so they count apart from their originals.
        var counts = World.Objects.GroupBy(o => o.name).Select(g => $"{g.Key} {g.Count()}");
        System.Console.WriteLine($"[{Time.time,5:F1}s] {hero.name} {hero.transform.position} {heroText} | {bossText}");
        System.Console.WriteLine("         alive: " + string.Join(", ", counts));
    }

    // A blank placeholder object of the scene.
    internal static GameObject Thing(string name, Transform parent = null, Vector3 local = default, int layer = 0, string tag = "Untagged")
    {
        // Name, layer and tag are set at once; the tag defaults to "Untagged", as a new
        // GameObject's does.
        var go = new GameObject(name) { layer = layer, tag = tag };
        go.transform.SetParent(parent);
        // Set after parenting, so the position is relative to the parent, or in the world when
        // parent is null.
        go.transform.localPosition = local;
        return go;
    }

    // A blank placeholder prefab out of the scene: a collider of the radius (none at 0), a body if it moves.
    internal static GameObject Prefab(string name, float radius = 0.5f, bool body = true, int layer = 7, bool gravity = false, bool trigger = false)
    {
        // Layer 7 by default, the layer the bosses are put on.
        var go = new GameObject(name) { layer = layer };
        if (radius > 0)
        {
            var c = go.AddComponent<Collider>();
            c.radius = radius;
            c.isTrigger = trigger;
        }
        if (body) go.AddComponent<Rigidbody>().useGravity = gravity;
        // AsPrefab takes the object and its children out of the world's list, so only copies made
        // by Instantiate take part in the scene.
        return go.AsPrefab();
    }

    /// <summary>
    /// Adds T and fills its fields at once through set, so each builder writes a component's setup
    /// inline; components added inside set land on the object after T.
    /// </summary>
    static void Add<T>(GameObject go, System.Action<T> set) where T : Component, new() => set(go.AddComponent<T>());

    static Slider Bar(string name) => Thing(name).AddComponent<Slider>();

    /// <summary>
    /// Damage popup prefab: no collider and no body, on layer 5, with a Text.
    /// </summary>
    static GameObject Popup()
    {
        var dam = Prefab("DamText", 0, false, 5);
        dam.AddComponent<Text>();
        return dam;
    }

    // The monkey hero with its camera rig, bars, hurt volume, lose panel, ground wave and afterimage.
    internal static void BuildHero(string bulletTag)
    {
        // turned is the rig, so Play's yaw is compared with the rig's.
        var rig = Thing("CameraRig");
        turned = rig.transform;
        // The camera sits 3 up and 6 behind the rig and carries the "MainCamera" tag.
        var holder = Thing("CameraHolder", rig.transform, new Vector3(0, 3, -6), 0, "MainCamera");
        holder.AddComponent<Camera>();
        Thing("Wapen", holder.transform, Vector3.zero, 0, "Wapen").AddComponent<Animator>();
        // The hero starts 2 units up at the origin, tagged "Player".
        hero = Thing("HouZi", null, new Vector3(0, 2, 0), 0, "Player");
        Add<Look>(holder, l => { l.player = rig.transform; l.RotaSpeed = 300; });
        hero.AddComponent<Collider>();
        // Prefab defaults (0.5 collider, body without gravity, layer 7); it is then moved to layer
        // 0, given the bullet tag, and given 10 damage through Destory.
        var wave = Prefab("LieDi");
        wave.tag = bulletTag;
        wave.layer = 0;
        wave.AddComponent<LieDi>();
        Add<Destory>(wave, d => d.dam = 10);
        // Hidden at start; Main reports the loss when something shows it.
        lose = Thing("Lose");
        lose.SetActive(false);
        var volume = Thing("HurtVolume");
        volume.AddComponent<Volume>().weight = 0.2f;
        Add<HouZiConttol>(hero, h =>
        {
            // The CharacterController is added inside set, after HouZiConttol itself.
            h.controller = hero.AddComponent<CharacterController>();
            h.cam = holder.transform;
            h.Health = Bar("HealthBar");
            h.maxHealth = 10;
            h.DashSL = Bar("DashBar");
            h.DamShoot = wave;
            // The shooting point is a child 1.6 up and 1.5 in front of the hero, so it moves with
            // the hero.
            h.DamShootPos = Thing("DamShootPos", hero.transform, new Vector3(0, 1.6f, 1.5f)).transform;
            h.DashEffect = Prefab("DashEffect", 0, false, 0);
            h.Volum = volume;
            h.Lose = lose;
        });
        var ani = hero.AddComponent<Animator>();
        // Move is added first, so it is the entry state; entering Dash sends "Dash" and entering
        // Attack sends "ShootDam" to the hero's scripts.
        ani.AddState("Move", "");
        ani.AddState("Dash", "Dash");
        ani.AddState("Attack", "ShootDam");
        ani.AddState("Dead", "");
        // Transitions are tested in the order added and the first that holds fires, so this
        // any-state Dead wins over the rest; it fires on the "Dead" trigger from every state but
        // Dead itself.
        ani.AddTransition(null, "Dead", null, "Dead");
        // Dash lasts as long as the IsDash bool stays set; Attack is entered on the "Attack"
        // trigger, which the transition resets, and returns to Move after 0.3 s.
        ani.AddTransition("Move", "Dash", a => a.GetBool("IsDash"));
        ani.AddTransition("Dash", "Move", a => !a.GetBool("IsDash"));
        ani.AddTransition("Move", "Attack", null, "Attack");
        ani.AddTransition("Attack", "Move", a => a.stateTime > 0.3f);
        // An afterimage one unit behind the origin, with its own "Ghost" material and with
        // duration and deleteTime both 2.
        var ghost = Thing("GhostItem", null, new Vector3(0, 0, -1));
        var renderer = ghost.AddComponent<MeshRenderer>();
        renderer.material = new Material { name = "Ghost" };
        Add<GhostItem>(ghost, g => { g.duration = 2; g.deleteTime = 2; g.meshRenderer = renderer; });
    }

    // The boss body: a big collider on the hurting layer and a body that glides without gravity.
    static GameObject Boss(string name, string tag = "Untagged")
    {
        // 15 units ahead of the origin on layer 7; this sets the static boss field, so Play and
        // Print follow this object.
        boss = Thing(name, null, new Vector3(0, 0, 15), 7, tag);
        boss.AddComponent<Collider>().radius = 2;
        boss.AddComponent<Rigidbody>().useGravity = false;
        return boss;
    }

    // A move state, and attack states entered on "attack" = n that go back to it after their time.
    static void Attacks(Animator ani, float time, params string[] events)
    {
        for (int i = 0; i < events.Length; i++)
        {
            // n is a fresh local in each pass, so each lambda keeps its own number; capturing i
            // would make every lambda see its final value, events.Length.
            int n = i + 1;
            // Each AttackN state gets a new NianShou_Attack and sends its comma-separated events
            // on entry; four event strings give Attack1 to Attack4, entered from Move on attack ==
            // 1 to 4.
            ani.AddState("Attack" + n, events[i], new NianShou_Attack());
            ani.AddTransition("Move", "Attack" + n, a => a.GetInteger("attack") == n);
            // Each attack returns to Move once it has lasted more than time seconds.
            ani.AddTransition("Attack" + n, "Move", a => a.stateTime > time);
        }
    }

    internal static void BuildNianShou()
    {
        BuildHero("Bullet");
        var b = Boss("NianShou");
        bossAni = b.AddComponent<Animator>();
        var t = b.transform;
        Add<NianShou>(b, n =>
        {
            // Fire balls are bodies under gravity, on layer 7 with a 0.5 collider.
            n.FireBall = Prefab("FireBall", 0.5f, true, 7, true);
            Add<NianShouHuoQiu>(n.FireBall, h => { h.Fire = Prefab("Fire", 0.5f, false); h.FirePartical = Prefab("FirePartical", 0, false, 0); });
            n.FireBallPos = Thing("FireBallPos", t, new Vector3(0, 2, 2)).transform;
            n.SmallFierBall = Prefab("SmallFierBall");
            n.BigFierBall = Prefab("BigFierBall", 1);
            n.SanSheJianTou = Prefab("SanSheJianTou");
            Add<Jiantou1>(n.SanSheJianTou, j => j.Bullet = Prefab("JianTouDan", 0.5f, false));
            n.XiYin = Thing("XiYin", t);
            n.BigFierBallPos = Thing("BigFierBallPos", t, new Vector3(0, 1, 2)).transform;
            n.SmallFierBallPos = Thing("SmallFierBallPos", t, new Vector3(0, 1, 0)).transform;
            // The ground slam prefab is a trigger of radius 3 without a body.
            n.ZhenDi = Prefab("ZhenDi", 3, false, 7, false, true);
            n.ZhenDiPos = Thing("ZhenDiPos", t).transform;
            // 50 health, starting full.
            n.currentHealth = n.maxHealth = 50;
            n.dam = Popup();
            n.damPos = Thing("damPos", t, new Vector3(0, 4, 0)).transform;
            n.enegy = Prefab("enegy", 0.2f, true, 0, true);
            n.HealthSL = Bar("BossHealthBar");
        });
        // Move is the entry state; entering it sends SetXiF.
        bossAni.AddState("Move", "SetXiF", new NianShou_Move());
        // Four attacks of 1.5 s each; Attack1 sends ShootSmallFireBall then ShootBigFireBall, and
        // Attack4 sends ShootZhenDi then SetXiT.
        Attacks(bossAni, 1.5f, "ShootSmallFireBall,ShootBigFireBall", "ShootHuo", "ShootSanSheJianTou", "ShootZhenDi,SetXiT");
    }

    internal static void BuildShaChong()
    {
        BuildHero("SlefBullet");
        var b = Boss("ShaChong");
        bossAni = b.AddComponent<Animator>();
        var t = b.transform;
        // One material is shared by both glowing parts; ChangeMateria.change puts it on each
        // part's renderer.
        var glow = new Material { name = "Glow" };
        Add<ShaChong>(b, s =>
        {
            s.Tudui = Thing("Tudui", t);
            s.ShiZi = Prefab("ShiZi", 0, false);
            Add<ShiziDanmu>(s.ShiZi, d => d.DamMu = Prefab("DamMu"));
            s.ShiZiPos = Thing("ShiZiPos", t, new Vector3(0, 1, 0)).transform;
            s.BaoZha = Prefab("BaoZha");
            s.BaoZhaPos = Thing("BaoZhaPos", t, new Vector3(0, 1, 2)).transform;
            s.Tantiao = Prefab("Tantiao", 0.5f, true, 7, true);
            s.TantiaoPos = Thing("TantiaoPos", t, new Vector3(0, 1, 0)).transform;
            s.currentHealth = s.maxHealth = 50;
            s.dam = Popup();
            s.damPos = Thing("damPos", t, new Vector3(0, 4, 0)).transform;
            s.enegy = Prefab("enegy", 0.2f, true, 0, true);
            s.HealthSL = Bar("BossHealthBar");
            s.ZuanDi = Prefab("ZuanDi", 2, false, 7, false, true);
            s.Faguang = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                // i * 2 - 1 places the parts at x = -1 and x = 1, 2 up, each starting with its own
                // "Dim" material.
                var part = Thing("Faguang", t, new Vector3(i * 2 - 1, 2, 0));
                part.AddComponent<MeshRenderer>().material = new Material { name = "Dim" };
                part.AddComponent<ChangeMateria>().material = glow;
                s.Faguang.Add(part);
            }
            s.Huotuan = Prefab("Huotuan");
        });
        bossAni.AddState("Move", "", new ShaChong_Move());
        bossAni.AddState("PenShe", "ShootBaoZha");
        bossAni.AddState("ZuanDi", "SetTuDuiT", new ShaChong_Zuandi());
        bossAni.AddState("ChuTu", "SetTuDuiF,ShootTantiao", new ShaChong_Chutu());
        bossAni.AddState("Change", "ShootShiZi", new ShaChong_change());
        // IsChange is a bool, not a trigger, so firing does not reset it; while it stays set, this
        // first-tested any-state transition is met again from every other state.
        bossAni.AddTransition(null, "Change", a => a.GetBool("IsChange"));
        // attack 2 leads to PenShe and 3 to ZuanDi, and no other value leaves Move; ZuanDi has no
        // timed exit and waits for the ChuTu bool.
        bossAni.AddTransition("Move", "PenShe", a => a.GetInteger("attack") == 2);
        bossAni.AddTransition("Move", "ZuanDi", a => a.GetInteger("attack") == 3);
        bossAni.AddTransition("ZuanDi", "ChuTu", a => a.GetBool("ChuTu"));
        bossAni.AddTransition("PenShe", "Move", a => a.stateTime > 1);
        bossAni.AddTransition("ChuTu", "Move", a => a.stateTime > 1);
        bossAni.AddTransition("Change", "Move", a => a.stateTime > 2);
    }

    internal static void BuildManTuoLuoHua()
    {
        BuildHero("Bullet");
        var b = Boss("ManTuoLuoHua");
        bossAni = b.AddComponent<Animator>();
        var t = b.transform;
        Add<ManTuoLuoHua>(b, m =>
        {
            m.yeZi = Prefab("yeZi", 1, false);
            m.Huan = Prefab("Huan", 0.5f, false);
            m.DuCi = Prefab("DuCi");
            m.DuWu = Prefab("DuWu", 3, false, 7, false, true);
            m.Female = Thing("Female", t, new Vector3(3, 0, 0));
            m.hua = Prefab("HuaDan");
            m.XiYin = Thing("XiYin", t);
        });
        // The flower is a separate object at (5, 0, 15) tagged "hua", with its own Animator: Dead
        // on the "Dead" trigger from any state, Attack on the "IsAttack" trigger, and back to Idle
        // after 1 s.
        var hua = Thing("Hua", null, new Vector3(5, 0, 15), 7, "hua").AddComponent<Animator>();
        hua.AddState("Idle", "");
        hua.AddState("Attack", "");
        hua.AddState("Dead", "");
        hua.AddTransition(null, "Dead", null, "Dead");
        hua.AddTransition("Idle", "Attack", null, "IsAttack");
        hua.AddTransition("Attack", "Idle", a => a.stateTime > 1);
        // Copied at build time, so the 8 s and 15 s limits below count from this build.
        float start = levelStart;
        bossAni.AddState("DaiJi", "", new MTLH_daiji());
        bossAni.AddState("Attack", "shoot");
        bossAni.AddState("Half", "SetHalf,setFemaleT");
        bossAni.AddState("DaiJi2", "SetXiF", new MTLH_daiji { isScend = true });
        bossAni.AddState("Attack2", "shoot");
        bossAni.AddState("Dead", "SetXiF", new MTLH_Dead());
        // Added before the Attack trigger transitions, so in DaiJi the 8 s limit is tested first.
        // A boss that is in Attack at that moment reaches Half only after it returns to DaiJi.
        // DaiJi2, which has isScend set, ends in Dead 15 s after the build.
        bossAni.AddTransition("DaiJi", "Half", a => Time.time - start > 8);
        bossAni.AddTransition("DaiJi2", "Dead", a => Time.time - start > 15);
        bossAni.AddTransition("DaiJi", "Attack", null, "Attack");
        bossAni.AddTransition("Attack", "DaiJi", a => a.stateTime > 1);
        bossAni.AddTransition("Half", "DaiJi2", a => a.stateTime > 1);
        bossAni.AddTransition("DaiJi2", "Attack2", null, "Attack");
        bossAni.AddTransition("Attack2", "DaiJi2", a => a.stateTime > 1);
    }

    internal static void BuildJiXieHuangHou()
    {
        BuildHero("Bullet");
        // Tagged "Boss", with a Move script on the body.
        var body = Boss("JiXieHuangHou", "Boss");
        body.AddComponent<Move>();
        // The arm child at (0, 1, 0) carries JXHH_ARM and the Animator, so state events go to the
        // arm's scripts.
        var arm = Thing("Arm", body.transform, new Vector3(0, 1, 0));
        Add<JXHH_ARM>(arm, j =>
        {
            j.Ray = Prefab("Ray", 1, false);
            j.RayShort = Prefab("RayShort", 0.5f, false);
            j.ZiMu = Prefab("ZiMu");
            Add<Ice>(j.ZiMu, i => { i.Time2 = 0.5f; i.Collis = Prefab("Collis", 0.5f, false); });
            j.Normal = Prefab("Normal");
            j.ZhuiZong = Prefab("ZhuiZong");
            j.ZhuiZong.AddComponent<JianTou>();
            j.LeftHandPos = new List<Transform> { Thing("LeftHand0", arm.transform, new Vector3(-2, 0, 1)).transform, Thing("LeftHand1", arm.transform, new Vector3(-2, 0, -1)).transform };
            j.RightHandPos = new List<Transform> { Thing("RightHand0", arm.transform, new Vector3(2, 0, 1)).transform, Thing("RightHand1", arm.transform, new Vector3(2, 0, -1)).transform };
            j.FrontPos = Thing("FrontPos", arm.transform, new Vector3(0, 0, 2.5f)).transform;
        });
        bossAni = arm.AddComponent<Animator>();
        // attack is declared as int, so a setter of another type leaves it unchanged and logs
        // that.
        bossAni.AddParameter("attack", typeof(int));
        // Idel is the entry state and sends Attack1F, Attack3F and Attack5F on each entry; after 1
        // s it moves to Move.
        bossAni.AddState("Idel", "Attack1F,Attack3F,Attack5F", new JiXieNvHuang_Idel());
        bossAni.AddState("Move", "", new JiXieHuangHou_MOVE { StateCount = 6 });
        bossAni.AddTransition("Idel", "Move", a => a.stateTime > 1);
        // Attack n sends events[n - 1] on entry and returns to Idel after times[n - 1] seconds;
        // for example, Attack3 sends Attack3T and lasts 2 s.
        string[] events = { "Attack1", "Attack2", "Attack3T", "Attack4", "Attack5T" };
        float[] times = { 3, 1, 2, 1, 3 };
        for (int i = 0; i < 5; i++)
        {
            // As in Attacks, n is a per-pass local, so each lambda keeps its own number.
            int n = i + 1;
            bossAni.AddState("Attack" + n, events[i]);
            bossAni.AddTransition("Move", "Attack" + n, a => a.GetInteger("attack") == n);
            bossAni.AddTransition("Attack" + n, "Idel", a => a.stateTime > times[n - 1]);
        }
    }

    internal static void BuildQiShi()
    {
        BuildHero("Bullet");
        // Built here rather than through Boss: 3 units up, with a radius 1 collider and a
        // CharacterController instead of a body.
        boss = Thing("QiShi", null, new Vector3(0, 3, 15), 7);
        boss.AddComponent<Collider>().radius = 1;
        boss.AddComponent<CharacterController>();
        bossAni = boss.AddComponent<Animator>();
        bossAni.AddState("Move", "", new QiShi_Move { speed = 4 });
        // Three attack states with no events, each returning to Move after 1 s.
        Attacks(bossAni, 1, "", "", "");
    }

    // The first-person rig tagged "Wkn" and the dragon turret.
    internal static void BuildQingLong()
    {
        // BuildHero is not called here, so lose stays null and Print shows no hero health; turned
        // is the hero itself.
        hero = Thing("Wkn", null, new Vector3(0, 1, 0), 0, "Wkn");
        turned = hero.transform;
        hero.AddComponent<Collider>();
        // The ground check sits at the hero's own origin.
        var check = Thing("GroundCheck", hero.transform);
        var cam = Thing("Camera", hero.transform, new Vector3(0, 1.6f, 0), 0, "MainCamera");
        cam.AddComponent<Camera>();
        Add<LookWithMouse>(cam, l => l.playerBody = hero.transform);
        var wapenPos = Thing("wapenPos", cam.transform, new Vector3(0.3f, -0.3f, 0.5f));
        var guns = new List<GameObject> { Thing("Gun0", wapenPos.transform), Thing("Gun1", wapenPos.transform) };
        guns.ForEach(g => g.AddComponent<Animator>());
        // groundMask 1 << 6 = 64 selects layer 6, the ground prefab's layer.
        Add<PlayerMovement>(hero, p => { p.controller = hero.AddComponent<CharacterController>(); p.groundCheck = check.transform; p.groundMask = 1 << 6; });
        Add<Shoot>(hero, s => { s.cam = cam.transform; s.wapenPos = wapenPos; });
        // Two slots beside and behind the hero, one per gun.
        Add<ShuangChi>(hero, s => { s.Gun = guns; s.GunPos = new List<Transform> { Thing("Slot0", hero.transform, new Vector3(-0.5f, 1, -0.3f)).transform, Thing("Slot1", hero.transform, new Vector3(0.5f, 1, -0.3f)).transform }; });
        boss = Thing("QingLong", null, new Vector3(0, 0, 20), 7);
        boss.AddComponent<Collider>().radius = 2;
        // Cleared so that Print does not show the previous level's animator state.
        bossAni = null;
        // Danmu prefabs are bodies under gravity; DanmuPos is a child 3 units above the dragon.
        Add<QingLong>(boss, q => { q.Danmu = Prefab("Danmu", 0.5f, true, 7, true); q.DanmuPos = Thing("DanmuPos", boss.transform, new Vector3(0, 3, 0)).transform; });
    }
}
