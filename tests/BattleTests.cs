/*
 * Runs whole battles through the text commands of the shared base class: loading a scene, pressing
 * buttons, clicking grid cells and waiting frames. It then checks game state, unit components,
 * cameras and the result panels. Counts reads the six tally labels of one result panel, and
 * EndsWithActionCamera checks the slow-motion hand-off that every finished battle goes through.
 * StateMachineRules damages units by hand and passes the survivors to StateMachine to follow one
 * attacker's targeting.
 */
using System.IO;
using System.Linq;
using PathologicalGames;
using Pathfinding;
using UnityEngine;
using Xunit;

public class BattleTests : Play
{
    static string[] Counts(string panel)
    {
        // Label names are the panel prefix plus a fixed suffix, e.g. "Complete" gives
        // "CompleteTotalTeamA". The order is total, killed, dead for team A, then the same for
        // team B.
        return new[] { "TotalTeamA", "KilledTeamA", "DeadTeamA", "TotalTeamB", "KilledTeamB", "DeadTeamB" }.Select(n => Text(panel + n)).ToArray();
    }

    static void EndsWithActionCamera(string panel)
    {
        // Must run the moment the battle ends, while the 0.2 slow-motion scale is still in force.
        Assert.Equal(0.2f, Time.timeScale);
        // Joins three bools into one string: action camera on, main camera off, controls not
        // interactable.
        Assert.Equal("True False False", Host.Find("ActionCam").activeSelf + " " + Host.Find("Main Camera").activeSelf + " " + Get<CanvasGroup>("Controls").interactable);
        // Until counts frames as seconds*60, so this allows 360 frames for the panel, then 300
        // frames for the scale to return to 1.
        Assert.True(Until(() => Host.Find(panel).activeSelf, 6));
        Assert.True(Until(() => Time.timeScale == 1, 5));
        Assert.True(Host.Find("Main Camera").activeSelf && !Host.Find("ActionCam").activeSelf && Get<CanvasGroup>("Controls").interactable);
    }

    [Fact]
    public void LevelWonFromPlacementToPanel()
    {
        // Selects the fifth unit button and clicks two team A cells, so team A has two units
        // against level 1's single Swordsman.
        Run("scene level 1", "wait 0.1", "press Unit(Clone) 5", "click 20 3", "click 20 -3", "wait 0.1", "press StartBattle");
        // Once the battle has started, every placed unit's BoxCollider is disabled.
        Assert.All(Engine.Objects.Where(o => o.name == "Knight" || o.name == "Swordsman"), u => Assert.False(u.GetComponent<BoxCollider>().enabled));
        Assert.Equal(0, Get<CanvasGroup>("BattlePanel").alpha);
        Assert.True(Host.Find("Pause").activeSelf && !Host.Find("GridA").activeSelf && GameManager.Instance.BattleStarted);
        Assert.True(!Get<PlacementCamera>("Main Camera").enabled && Get<CameraMovement>("Main Camera").enabled);

        // Gives the Knight's AIPath up to 180 frames to be allowed to move.
        Assert.True(Until(() => Get<AIPath>("Knight").canMove, 3));
        Assert.True(Until(() => Count("Blood(Clone)") > 0, 10));
        Assert.True(Until(() => Count("Swordsman(DEAD)") == 1, 10));
        Assert.Equal("Complete", GameManager.Instance.GameStatus);
        Assert.False(Host.Find("BattleCompleted").activeSelf);
        EndsWithActionCamera("BattleCompleted");
        // Team A had 2 units, killed 1 and lost 0; team B had 1, killed 0 and lost 1.
        Assert.Equal(new[] { "2", "1", "0", "1", "0", "1" }, Counts("Complete"));
        Assert.Null(GameManager.Instance.Prefab_to_Instantiate);
    }

    [Fact]
    public void LevelLostAgainstMetaStats()
    {
        Run("scene level 3", "wait 0.1");
        // Level 3's Giant must carry upgrade level 1 of meta entry 20, not level 0.
        CharacterAttribute giant = GameMeta.GetMetaList()[20].CharacterAttributes[1];
        Assert.Equal(new[] { giant.Health, giant.Damage, giant.Speed }, new[] { Get<NPCBehaviour>("Giant").Health, Get<NPCBehaviour>("Giant").Damage, Get<NPCMovement>("Giant").MoveSpeed });
        Run("press Unit(Clone) 1", "click 20 0", "wait 0.1", "press StartBattle");
        Assert.True(Until(() => NPCManager.Instance.TeamACount == 0, 30));
        Assert.Equal("Loose", GameManager.Instance.GameStatus);
        EndsWithActionCamera("BattleLoose");
        // Team B starts with 5, so the number of its units killed is 5 minus those still alive.
        // Team A's single unit then accounts for killed, while team B's killed count is 1.
        string killed = (5 - NPCManager.Instance.TeamBCount).ToString();
        Assert.Equal(new[] { "1", killed, "1", "5", "1", killed }, Counts("Fail"));
    }

    [Fact]
    public void SandboxWinPaysGemsAndSaves()
    {
        Run("scene sandbox", "wait 0.1", "press Unit(Clone) 1", "click 20 0", "click -20 0", "wait 0.1", "press StartBattle");
        Assert.True(Until(() => Host.Find("BattleCompleted").activeSelf, 30));
        // The win is checked twice, in memory and in the JSON save file, so paying out the gems
        // must also trigger a save.
        Assert.Equal(2525, SaveData.Instance.Gems);
        Assert.Contains("\"Gems\":2525", File.ReadAllText(SaveFile));
        Assert.Equal("Complete", GameManager.Instance.GameStatus);
    }

    [Fact]
    public void StartIsRefusedWithAnEmptyTeam()
    {
        // Level 1 with no team A unit; 1.1 s later the refusal popup is at full scale.
        Run("scene level 1", "wait 0.1", "press StartBattle", "wait 1.1");
        Assert.Equal(Vector3.one, Find("PopUp").transform.localScale);
        Assert.Equal("Both teams need units to start", Text("PopUpText"));
        Assert.True(Host.Find("GridA").activeSelf && !Host.Find("Pause").activeSelf && !GameManager.Instance.BattleStarted);
        // Refusal leaves placement mode in place: the grid stays shown, the enemy keeps its
        // collider and stays Idle.
        Assert.True(Get<BoxCollider>("Swordsman").enabled);
        // After 2 more seconds the popup has scaled back to zero.
        Run("wait 2");
        Assert.Equal(Vector3.zero, Find("PopUp").transform.localScale);
        Assert.Equal(NPCStates.Idle, Get<NPCStateManager>("Swordsman").State);
    }

    [Fact]
    public void StateMachineRules()
    {
        // One team A Swordsman at (20,0) and four team B ones. Find picks the k-th active match,
        // so a is index 1 and b1–b4 follow in placement order.
        Run("scene sandbox", "wait 0.1", "press Unit(Clone) 1", "click 20 0", "click -20 0", "click -25 5", "click -25 -5", "click -28 8", "wait 0.1", "press StartBattle");
        NPCBehaviour a = Get<NPCBehaviour>("Swordsman", 1), b1 = Get<NPCBehaviour>("Swordsman", 2), b2 = Get<NPCBehaviour>("Swordsman", 3), b3 = Get<NPCBehaviour>("Swordsman", 4), b4 = Get<NPCBehaviour>("Swordsman", 5);
        // Health starts at 100, so 30 damage leaves 70. A non-lethal hit plays Damage, spawns one
        // Blood and leaves the state Idle.
        b2.ReceiveDamage(30);
        Assert.Equal(70, b2.Health);
        Assert.Equal("Damage", b2.GetComponent<Animator>().state);
        Assert.Equal(1, Count("Blood(Clone)"));
        Assert.Equal(NPCStates.Idle, b2.GetComponent<NPCStateManager>().State);
        // 70 brings b2 to exactly 0. The 500 on b3 overshoots, yet health is clamped at 0 and both
        // are Dead at once.
        b2.ReceiveDamage(70);
        b3.ReceiveDamage(500);
        Assert.True(b2.Health == 0 && b3.Health == 0);
        Assert.Equal(NPCStates.Dead, b2.GetComponent<NPCStateManager>().State);
        Assert.Equal(NPCStates.Dead, b3.GetComponent<NPCStateManager>().State);

        // After 0.2 s a dead unit is renamed "Swordsman(DEAD)" and stripped of its behaviour,
        // pathing and collider. It also leaves TeamB_NPC, so the count falls from 4 to 2.
        Run("wait 0.2");
        GameObject dead = Find("Swordsman(DEAD)");
        Assert.True(dead.GetComponent<NPCBehaviour>() == null && dead.GetComponent<AIPath>() == null && dead.GetComponent<CapsuleCollider>() == null);
        Assert.Equal(2, NPCManager.Instance.TeamBCount);
        Assert.DoesNotContain(NPCManager.Instance.TeamB_NPC, n => n.AI == b2 || n.AI == b3);

        // From (20,0), b1 at (-20,0) is 40 away and b4 at (-28,8) about 48.7, so b1 is taken first
        // and b4 is the only one left after.
        StateMachine(a, b1, b4);
    }

    static void StateMachine(NPCBehaviour a, NPCBehaviour target, NPCBehaviour other)
    {
        NPCStateManager state = a.GetComponent<NPCStateManager>();
        Assert.True(Until(() => state.State == NPCStates.Attack, 10));
        Assert.Same(target, a.TargetAI_B);
        target.ReceiveDamage(1000);
        // Each step gets 30 frames: losing the target moves through Search to Chase, and ends on
        // the remaining enemy.
        Assert.True(Until(() => state.State == NPCStates.Search, 0.5f));
        Assert.True(Until(() => state.State == NPCStates.Chase, 0.5f));
        Assert.Same(other, a.TargetAI_B);
    }
}
