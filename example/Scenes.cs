/*
 * Builds in code the scenes and prefabs that the battle, menu and meta screens need, then hands
 * them to Engine.LoadScene through a callback. Inside that callback the shared prefabs come first:
 * they are built only once, parented under a hidden object kept across loads, and each unit prefab
 * is registered in Resources under "Army/id/id". The same callback then adds an EventSystem and a
 * "Projectiles" pool and builds the chosen scene. Battle and Menu both start from Rig for the
 * camera, NPCManager and result panels. Units in a scene are created through Place, which loads
 * those registered prefabs back. The level and sandbox choices are written into
 * GameManager.Instance before Battle runs.
 */
using System;
using System.Linq;
using Pathfinding;
using Pathfinding.RVO;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs the Unity editor would hold, built in code: the battle scene (level N and
/// sandbox), the main menu and the meta demo.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Inactive root of every prefab, so each prefab child is inactive in the hierarchy; its Unity
    /// truth test lets BuildPrefabs skip a rebuild.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// Null until the first Load has run BuildPrefabs.
    /// </summary>
    public static GameObject Blood, Explosion, Spark, Arrow, Rock, Caster, Ray, UnitButton, Row;
    /// <summary>
    /// One pair of team materials shared by every unit prefab.
    /// </summary>
    static readonly Material TeamA = new Material("TeamA"), TeamB = new Material("TeamB");

    /// <summary>Enemy armies of the levels: character ID, upgrade, x, z.</summary>
    static readonly int[][][] Armies =
    {
        new[] { new[] { 0, 0, -15, 0 } },
        new[] { new[] { 0, 0, -15, -3 }, new[] { 10, 0, -20, 0 }, new[] { 1, 1, -15, 3 } },
        new[] { new[] { 20, 1, -15, 0 }, new[] { 21, 0, -25, -4 }, new[] { 4, 2, -15, -4 }, new[] { 4, 2, -15, 4 }, new[] { 11, 1, -25, 4 } },
    };

    /// <summary>
    /// The level matters only for "level"; an unknown scene name throws inside the callback.
    /// </summary>
    public static void Load(string scene, int level)
    {
        Engine.LoadScene(() =>
        {
            // This must come first, because Battle and Menu use UnitButton, Row and the Resources
            // entries.
            BuildPrefabs();
            new GameObject("EventSystem", typeof(EventSystem));
            Obj("Projectiles", null, typeof(SpawnPool)).GetComponent<SpawnPool>().poolName = "Projectiles";
            switch (scene)
            {
                // Battle reads Armies[level - 1], so levels 1 to 3 get an enemy army, 0 or less
                // gets none, and 4 or more has no entry and throws.
                case "level": GameManager.Instance.Sandbox = false; GameManager.Instance.CurrentLevel = level; Battle(level); break;
                // Sandbox passes 0, so no enemy army is placed, and CurrentLevel keeps its
                // previous value.
                case "sandbox": GameManager.Instance.Sandbox = true; Battle(0); break;
                case "menu": Menu(); break;
                case "meta": Obj("GameMetaDemo", null, typeof(GameMetaDemo)).GetComponent<GameMetaDemo>().LogText = Label("Log", null, ""); break;
                default: throw new ArgumentException("unknown scene: " + scene);
            }
        });
    }

    #region Helpers

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // worldPositionStays false keeps the local transform as given, and a null parent leaves
        // the object at the root.
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        // Every UI object gets a RectTransform added to the requested types.
        return Obj(name, parent, types.Append(typeof(RectTransform)).ToArray());
    }

    static GameObject Obj(string name, Transform parent, float x, float y, float z)
    {
        GameObject go = Obj(name, parent);
        // The position is local to the parent; with no parent it is a world position.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Press(string name, Transform parent, params UnityAction[] listeners)
    {
        Button button = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // Listeners run in the order they are passed.
        foreach (UnityAction listener in listeners) button.onClick.AddListener(listener);
        return button;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Sprite Art(string name)
    {
        // The sprite carries only a name.
        return new Sprite { name = name };
    }

    static GameObject Pooled(string name, params Type[] types)
    {
        // Pooled effects always get a ParticleSystem and sit under the hidden prefab root.
        return Obj(name, prefabs.transform, types.Append(typeof(ParticleSystem)).ToArray());
    }

    static GameObject Bullet(string name, Action<ProjectileBullet> setup)
    {
        GameObject go = Obj(name, prefabs.transform, typeof(Rigidbody), typeof(AudioSource), typeof(ProjectileBullet));
        // Gravity is off, and the 0.2 by 0.2 by 0.6 box is longest along z.
        go.GetComponent<Rigidbody>().useGravity = false;
        go.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.6f);
        // setup runs once all the components exist, so it can override their defaults.
        setup(go.GetComponent<ProjectileBullet>());
        return go;
    }

    static NPCManager.NPCMaterials[] Materials(string team)
    {
        // One entry per NPCTypes value, named team then type, such as "TeamA Machine".
        return ((NPCTypes[])Enum.GetValues(typeof(NPCTypes))).Select(t => new NPCManager.NPCMaterials { Type = t, NPCMaterial = new Material(team + " " + t) }).ToArray();
    }

    #endregion

    #region Prefabs

    static void BuildPrefabs()
    {
        if (prefabs) return;
        prefabs = new GameObject("Prefabs");
        // The root is made inactive and survives scene loads, so a second Load returns at the
        // check above with the same prefabs and Resources entries.
        prefabs.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
        Blood = Pooled("Blood");
        Spark = Pooled("Spark");
        Explosion = Pooled("Explosion", typeof(particleColorChanger));
        // The single "Fire" entry recolours the Explosion prefab's own particle system.
        Explosion.GetComponent<particleColorChanger>().colorChangeList = new[] { new particleColorChanger.colorChange { Name = "Fire", colored_ParticleSystem = new[] { Explosion.GetComponent<ParticleSystem>() }, customer_Gradient = new Gradient() } };
        Arrow = Bullet("Arrow", b => { });
        // Rocks explode with radius 4 and reuse the Explosion prefab as their effect.
        Rock = Bullet("Rock", b => { b.isExplosive = true; b.ExplosionEffect = Explosion; b.ExplosionRadius = 4; });
        Caster = Bullet("Caster", b => b.type = ProjectileBullet.BulletType.Caster);
        Ray = Obj("Ray", prefabs.transform, typeof(LineRenderer), typeof(rayshoot));
        // The ray's Trail is the LineRenderer on the same object.
        Ray.GetComponent<rayshoot>().Trail = Ray.GetComponent<LineRenderer>();

        UnitButton = Ui("Unit", prefabs.transform, typeof(Image), typeof(Button), typeof(ShowImageOnButtons));
        ShowImageOnButtons show = UnitButton.GetComponent<ShowImageOnButtons>();
        show.img = UnitButton.GetComponent<Image>();
        show.PriceTextBox = Label("Price", UnitButton.transform, "");
        UnitButton.GetComponent<Button>().onClick.AddListener(show.Onclick);

        Row = Ui("Row", prefabs.transform, typeof(UpgradeInfo));
        UpgradeInfo info = Row.GetComponent<UpgradeInfo>();
        info.TroopName = Label("TroopName", Row.transform, "");
        info.Health = Label("Health", Row.transform, "");
        info.Damage = Label("Damage", Row.transform, "");
        info.Speed = Label("Speed", Row.transform, "");
        info.Icon = Ui("Icon", Row.transform, typeof(Image)).GetComponent<Image>();
        // The Buy button gets no listeners here; it only holds the Price label.
        Label("Price", Press("Buy", Row.transform).transform, "");

        // One prefab per meta entry: id 12 is stored as "Army/12/12", the key Place loads.
        for (int id = 0; id < GameMeta.GetMetaList().Count; id++) Resources.Add("Army/" + id + "/" + id, Unit(id));
    }

    static string Kind(int id)
    {
        // Ids without their own case fall back by range: 5 gives "sword", 15 and 31 give "archer",
        // and 9 gives "kamikaze".
        switch (id)
        {
            case 9: return "kamikaze";
            case 20: case 24: case 26: case 30: return "giant";
            case 21: case 27: return "catapult";
            case 22: case 28: return "tower";
            case 23: return "tank";
            case 25: return "archer";
            case 29: return "dragon";
            default: return id < 10 ? "sword" : "archer";
        }
    }

    /// <summary>A unit prefab: the AI components, its colliders, level children, renderers and its kind's weapon.</summary>
    static GameObject Unit(int id)
    {
        GameObject go = Obj(id.ToString(), prefabs.transform, typeof(NPCBehaviour), typeof(NPCStateManager), typeof(NPCMovement), typeof(NPCWeapon),
            typeof(NPCAnimator), typeof(Animator), typeof(Seeker), typeof(AIPath), typeof(RVOController), typeof(AudioSource), typeof(BoxCollider), typeof(CapsuleCollider));
        // Base stats come from the first CharacterAttributes entry only.
        CharacterAttribute stats = GameMeta.GetMetaList()[id].CharacterAttributes[0];
        NPCBehaviour npc = go.GetComponent<NPCBehaviour>();
        NPCWeapon weapon = go.GetComponent<NPCWeapon>();
        go.GetComponent<NPCStateManager>().UpdateDelay = 0.1f;
        go.GetComponent<NPCMovement>().MoveSpeed = stats.Speed;
        go.GetComponent<NPCMovement>().RotateSpeed = 360;
        // The chained assignment gives both colliders the same centre, one unit up.
        go.GetComponent<BoxCollider>().center = go.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        go.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        // The capsule is a trigger while the box stays solid.
        go.GetComponent<CapsuleCollider>().isTrigger = true;
        npc.CharacterId = id;
        npc.Health = stats.Health;
        npc.Damage = stats.Damage;
        // These are defaults, and the kind switch below may override AttackRange.
        npc.MinAttackDelay = 0.5f;
        npc.MaxAttackDelay = 1;
        npc.AttackRange = 4;
        npc.BloodEffect = Blood;
        npc.ExplosionParticle = Explosion;
        npc.EffectPoint = Obj("EffectPoint", go.transform, 0, 1, 0);
        // Three level children named "0", "1" and "2", in that order in the array.
        npc.Levels = new[] { "0", "1", "2" }.Select(n => Obj(n, go.transform, typeof(MeshRenderer))).ToArray();
        npc.MaterialTeamA = TeamA;
        npc.MaterialTeamB = TeamB;
        Obj("Body", go.transform, typeof(SkinnedMeshRenderer), typeof(NPCMaterial));
        Obj("Shield", go.transform, typeof(MeshRenderer), typeof(ChangeTexture));
        // The projectile origin sits 1 up and 0.6 forward of the unit's pivot.
        Transform origin = Obj("ProjectileOrigin", go.transform, 0, 1, 0.6f).transform;
        // "sword" has no case, so sword units keep the values set above, including AttackRange 4.
        switch (Kind(id))
        {
            case "kamikaze":
                npc.Era = NPCEra.Kamikaze;
                break;
            case "giant":
                npc.NPCType = NPCTypes.Creature;
                // Giants keep their weapon settings and only get the longer range of 9.
                npc.AttackRange = 9;
                break;
            case "dragon":
                npc.NPCType = NPCTypes.Creature;
                npc.Era = NPCEra.Dragon;
                npc.AttackRange = 9;
                weapon.spark = Spark;
                weapon.sparkOrigin = origin;
                break;
            case "archer":
                // Archers are Infantry with range 225 and force 3000.
                Shooter(npc, weapon, origin, Arrow, NPCTypes.Infantry, 225, 3000);
                break;
            case "catapult":
                Shooter(npc, weapon, origin, Rock, NPCTypes.Machine, 400, 1500);
                break;
            case "tower":
                Shooter(npc, weapon, origin, Caster, NPCTypes.Machine, 400, 1500);
                npc.Era = NPCEra.MageTower;
                // The dead tower starts hidden and carries a Smoke child whose destroyMe timer is
                // 5.
                npc.DeadTower = Hidden(Obj("DeadTower", go.transform));
                Obj("Smoke", npc.DeadTower.transform, typeof(destroyMe)).GetComponent<destroyMe>().deathtimer = 5;
                break;
            case "tank":
                npc.Turret = Obj("Turret", go.transform, 0, 1.5f, 0);
                npc.Turret.AddComponent<Animator>();
                npc.Turret.AddComponent<TurretBurry>();
                // Reparenting keeps the local offset (0, 1, 0.6), now measured from the turret at
                // height 1.5.
                origin.SetParent(npc.Turret.transform, false);
                // The ray is given force 0.
                Shooter(npc, weapon, origin, Ray, NPCTypes.Machine, 400, 0);
                npc.Era = NPCEra.Tanks;
                break;
        }
        return go;
    }

    /// <summary>
    /// Shooter sets NPCType and AttackRange, so the tower case sets Era after calling it.
    /// </summary>
    static void Shooter(NPCBehaviour npc, NPCWeapon weapon, Transform origin, GameObject bullet, NPCTypes type, float range, float force)
    {
        npc.NPCType = type;
        npc.AttackRange = range;
        weapon.Weapon = NPCWeapons.PROJECTILE;
        weapon.BulletPrefab = bullet;
        weapon.ProjectileOrigin = origin;
        weapon.Force = force;
    }

    #endregion

    #region Scenes

    /// <summary>The camera, the NPCManager with its panels and the action camera rig, shared by the battle and the menu.</summary>
    static NPCManager Rig(Transform canvas, out GameObject camera, out CanvasGroup controls)
    {
        // The camera sits at (0, 30, -30) and is tilted 45 degrees.
        camera = Obj("Main Camera", null, 0, 30, -30);
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(45, 0, 0);
        camera.AddComponent<Camera>();
        CameraMovement move = camera.AddComponent<CameraMovement>();
        // CameraMovement starts disabled; Battle hands it to the panel switcher as its control.
        move.enabled = false;
        move.shakeDuration = 1;
        move.StartPos = Obj("CameraStart", null, 0, 25, -25).transform;
        move.StartPos.rotation = Quaternion.Euler(40, 0, 0);
        move.xMinLimit = -50; move.xMaxLimit = 50; move.yMinLimit = 5; move.yMaxLimit = 60; move.zMinLimit = -60; move.zMaxLimit = 60;
        controls = Ui("Controls", canvas, typeof(CanvasGroup)).GetComponent<CanvasGroup>();

        // The hidden ActionCam root is the object the manager and the action camera both hold.
        GameObject action = Hidden(Obj("ActionCam", null));
        ActionCamera actionCamera = Obj("ActionCamera", action.transform, typeof(Camera), typeof(ActionCamera)).GetComponent<ActionCamera>();
        actionCamera.MainCameraObj = camera;
        actionCamera.PlayerControls = controls;
        actionCamera.ActionObj = action;

        NPCManager manager = Obj("NPCManager", null, typeof(NPCManager)).GetComponent<NPCManager>();
        manager.TeamAMaterials = Materials("TeamA");
        manager.TeamBMaterials = Materials("TeamB");
        manager.camm = action;
        manager.Pause = Hidden(Press("Pause", controls.transform).gameObject);
        // The order of these names fixes the indexes 0 to 5 read from won and lost below.
        string[] counts = { "TotalTeamA", "KilledTeamA", "DeadTeamA", "TotalTeamB", "KilledTeamB", "DeadTeamB" };
        manager.BattleCompleted = Hidden(Ui("BattleCompleted", canvas));
        Text[] won = counts.Select(n => Label("Complete" + n, manager.BattleCompleted.transform, "0")).ToArray();
        manager.CompleteGameTotalTeamA = won[0]; manager.CompleteGameKilledTeamA = won[1]; manager.CompleteGameDeadTeamA = won[2];
        manager.CompleteGameTotalTeamB = won[3]; manager.CompleteGameKilledTeamB = won[4]; manager.CompleteGameDeadTeamB = won[5];
        manager.BattleLoose = Hidden(Ui("BattleLoose", canvas));
        Text[] lost = counts.Select(n => Label("Fail" + n, manager.BattleLoose.transform, "0")).ToArray();
        manager.FailGameTotalTeamA = lost[0]; manager.FailGameKilledTeamA = lost[1]; manager.FailGameDeadTeamA = lost[2];
        manager.FailGameTotalTeamB = lost[3]; manager.FailGameKilledTeamB = lost[4]; manager.FailGameDeadTeamB = lost[5];
        GameObject popUp = Hidden(Ui("PopUp", canvas));
        // The pop-up starts both hidden and at scale zero.
        popUp.transform.localScale = Vector3.zero;
        Label("PopUpText", popUp.transform, "");
        // The Out anchor sits 400 below In on the canvas.
        manager.info = new NPCManager.PopUpInfo { PopUp = popUp, Text = "Both teams need units to start", MovingPanel = Ui("MovingPanel", canvas), Out = Obj("Out", canvas, 0, -400, 0), In = Obj("In", canvas, 0, 0, 0) };
        return manager;
    }

    static void Battle(int level)
    {
        Transform canvas = Ui("Canvas", null).transform;
        NPCManager manager = Rig(canvas, out GameObject camera, out CanvasGroup controls);
        // Placement is added to the same camera that Rig made.
        PlacementCamera placement = camera.AddComponent<PlacementCamera>();
        // Placement limits are tighter than the CameraMovement limits set in Rig.
        placement.xMinLimit = -40; placement.xMaxLimit = 40; placement.yMinLimit = 10; placement.yMaxLimit = 50; placement.zMinLimit = -60; placement.zMaxLimit = 20;

        Ground();
        // GridA at x 20 is tagged TeamA and GridB at x -20 is tagged TeamB. GridB's 20-wide box
        // spans x -30 to -10, so the Armies positions at x -15 to -25 all fall on it.
        manager.GridA = Grid("GridA", "TeamA", 20);
        manager.GridB = Grid("GridB", "TeamB", -20);

        CanvasGroup battlePanel = Ui("BattlePanel", controls.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        CanvasGroup otherPanel = Ui("OtherPanel", controls.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        otherPanel.alpha = 0;
        ActiveDeactiveBattleStarted panels = Obj("BattleUI", null, typeof(ActiveDeactiveBattleStarted)).GetComponent<ActiveDeactiveBattleStarted>();
        panels.BattlePanel = battlePanel;
        panels.OtherPanel = otherPanel;
        panels.cam = placement;
        panels.control = camera.GetComponent<CameraMovement>();
        manager.Reference = panels;

        NPCSpawner spawner = Obj("NPCSpawner", null, typeof(NPCSpawner)).GetComponent<NPCSpawner>();
        spawner.TeamAObjects = Obj("TeamA", null).transform;
        spawner.TeamBObjects = Obj("TeamB", null).transform;
        spawner.sandboxNumberTeamA = spawner.sandboxNumberTeamB = 5;
        // Layers 0, 10 and 11 give the value 1 + 1024 + 2048 = 3073.
        spawner.Mask = 1 | 1 << 10 | 1 << 11;
        // Indexed with CurrentLevel - 1: level 2 gives 5 units and 2000 cash.
        spawner.LevelSpawnNumber = new[] { 3, 5, 8 };
        spawner.LevelCash = new[] { 1000, 2000, 3000 };
        spawner.FullPanel = Ui("FullPanel", battlePanel.transform);
        spawner.TeamA_Price = Label("TeamA_Price", spawner.FullPanel.transform, "0");
        spawner.TeamA_Members = Label("TeamA_Members", spawner.FullPanel.transform, "0/0");
        spawner.SandboxModeTeamA = Ui("SandboxModeTeamA", battlePanel.transform);
        // The TeamB labels live under this hidden tracker.
        spawner.SandboxModeTeamsTrack = Hidden(Ui("SandboxModeTeamsTrack", battlePanel.transform));
        spawner.TeamB_Price = Label("TeamB_Price", spawner.SandboxModeTeamsTrack.transform, "0");
        spawner.TeamB_Members = Label("TeamB_Members", spawner.SandboxModeTeamsTrack.transform, "0/0");
        spawner.InstructionForSandBox = Label("Instruction", battlePanel.transform, "Place your army");
        spawner.Place = Art("Place");
        spawner.Remove = Art("Remove");
        spawner.AddRemoveButton = Press("AddRemove", battlePanel.transform, spawner.ToggleAdd).GetComponent<Image>();
        // The toggle button starts by showing the Remove sprite.
        spawner.AddRemoveButton.sprite = spawner.Remove;

        Press("StartBattle", battlePanel.transform, manager.StartBattle);
        Press("HidePanels", otherPanel.transform, panels.ShowBattlePanel);
        Press("MoveOut", otherPanel.transform, manager.MoveOut);
        Press("MoveIn", otherPanel.transform, manager.MoveIn);
        ArmySelection(battlePanel.transform);

        if (level > 0)
        {
            // Level 2 places id 0 at (-15, 0, -3), id 10 at (-20, 0, 0) and id 1 with upgrade 1 at
            // (-15, 0, 3).
            foreach (int[] unit in Armies[level - 1]) Place(unit[0], unit[1], NPCTeams.TeamB, new Vector3(unit[2], 0, unit[3]), spawner.TeamBObjects);
        }
    }

    static void Ground()
    {
        BoxCollider ground = Obj("Ground", null, typeof(BoxCollider)).GetComponent<BoxCollider>();
        // Layer 8 is not in the spawner's mask above; the 200 by 200 box has its top face at y 0.
        ground.gameObject.layer = 8;
        ground.center = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(200, 1, 200);
    }

    static GameObject Grid(string name, string tag, float x)
    {
        GameObject grid = Obj(name, null, x, 0, 0);
        grid.tag = tag;
        BoxCollider box = grid.AddComponent<BoxCollider>();
        // The grid's 20 by 20 box also has its top at y 0.
        box.center = new Vector3(0, -0.1f, 0);
        box.size = new Vector3(20, 0.2f, 20);
        return grid;
    }

    static void ArmySelection(Transform parent)
    {
        ShowSpecificationOfArmyMan specification = Ui("Specification", parent, typeof(ShowSpecificationOfArmyMan)).GetComponent<ShowSpecificationOfArmyMan>();
        specification.damage = Label("Damage", specification.transform, "");
        specification.speed = Label("Speed", specification.transform, "");
        specification.health = Label("Health", specification.transform, "");
        specification.damageRate = Label("DamageRate", specification.transform, "");

        ArmySelection army = Ui("ArmySelection", parent, typeof(ArmySelection)).GetComponent<ArmySelection>();
        army.HighlightedImage = Ui("Highlight", army.transform);
        // One panel and one tab button per CharacterTypes value, in enum order.
        CharacterTypes[] types = (CharacterTypes[])Enum.GetValues(typeof(CharacterTypes));
        InstantiateButtons[] classes = types.Select(type =>
        {
            InstantiateButtons panel = Ui(type + "Panel", army.transform, typeof(InstantiateButtons)).GetComponent<InstantiateButtons>();
            panel.type = type;
            panel.Prefab = UnitButton;
            // Only the Melee panel starts active.
            panel.gameObject.SetActive(type == CharacterTypes.Melee);
            // Each tab shows its own panel, captured per iteration, and then calls
            // SwitchHighlighted.
            Press(type.ToString(), army.transform, () => army.ShowClass(panel.gameObject), army.SwitchHighlighted);
            return panel;
        }).ToArray();
        army.armyClass = classes.Select(panel => panel.gameObject).ToArray();

        GameObject manager = Obj("ButtonsManager", null, typeof(ButtonsInstantiateManager), typeof(ClassContainer));
        ButtonsInstantiateManager buttons = manager.GetComponent<ButtonsInstantiateManager>();
        buttons.AllPanels = classes;
        buttons.specification = specification;
        buttons.Locked = Hidden(Ui("Locked", parent));
        ClassContainer container = manager.GetComponent<ClassContainer>();
        container.specification = specification;
        // The three buttons share the name "ClassButton", so a press command needs its count, as
        // in "press ClassButton 2".
        container.ClassButtons = Enumerable.Range(0, 3).Select(i => Press("ClassButton", parent)).ToList();
    }

    /// <summary>A unit the scene holds, set as the inspector would: its team, character and upgrade.</summary>
    static NPCBehaviour Place(int id, int upgrade, NPCTeams team, Vector3 position, Transform parent)
    {
        // TeamA faces yaw -90, towards negative x, and TeamB faces 90, towards positive x, so a
        // TeamB unit at x -15 faces the TeamA side.
        GameObject unit = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Army/" + id + "/" + id), position, Quaternion.Euler(0, team == NPCTeams.TeamA ? -90 : 90, 0), parent);
        // Placed units are renamed from id to character name, so name lookups must use the
        // character name.
        unit.name = GameMeta.GetMetaList()[id].CharacterName;
        NPCBehaviour npc = unit.GetComponent<NPCBehaviour>();
        npc.Team = team;
        npc.CharacterId = id;
        npc.UpgradeId = upgrade;
        return npc;
    }

    static void Menu()
    {
        Transform canvas = Ui("Canvas", null).transform;
        Rig(canvas, out GameObject camera, out CanvasGroup controls);
        Ground();
        Transform teamA = Obj("TeamA", null).transform, teamB = Obj("TeamB", null).transform;
        // Each team gets two id 0 units at z -3 and 3, 12 from the centre, then an id 10 unit at
        // 20.
        foreach (int z in new[] { -3, 3 })
        {
            Place(0, 0, NPCTeams.TeamA, new Vector3(12, 0, z), teamA);
            Place(0, 0, NPCTeams.TeamB, new Vector3(-12, 0, z), teamB);
        }
        Place(10, 0, NPCTeams.TeamA, new Vector3(20, 0, 0), teamA);
        Place(10, 0, NPCTeams.TeamB, new Vector3(-20, 0, 0), teamB);

        GameObject main = Ui("MainPanel", controls.transform, typeof(ActiveDeactiveObjects));
        GameObject upgrades = Ui("UpgradePanel", controls.transform, typeof(UpgradeCharacters), typeof(UpgradeLogic));
        ActiveDeactiveObjects switcher = main.GetComponent<ActiveDeactiveObjects>();
        // Upgrades shows the upgrade panel and Back hides it through the same switcher.
        Press("Upgrades", main.transform, () => switcher.ShowPanel(upgrades));
        Press("Back", upgrades.transform, () => switcher.HidePanel(upgrades));
        UpgradeCharacters rows = upgrades.GetComponent<UpgradeCharacters>();
        rows.upgrade = upgrades.GetComponent<UpgradeLogic>();
        rows.parent = Ui("Rows", upgrades.transform).transform;
        rows.Prefab = Row;
        rows.GemsText = Label("Gems", upgrades.transform, "0");
        new GameObject("MenuFight", typeof(StartFightForMainMenu));
    }

    #endregion
}
