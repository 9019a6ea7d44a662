/*
 * Keeps the roster of placed units for the two teams and runs the battle from start to end. Units
 * join through AddToNPCList and leave through RemoveFromNPCList, which keep each team's NPCs list,
 * NPCStateManager list and live counter in step. FindNearestNPC picks targets from those rosters
 * during the fight. StartBattle needs both manager lists non-empty and then records the live
 * counts as totals. EndBattle later compares the live counts with those totals to decide win or
 * loss and to fill the result screens with killed and dead numbers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class NPCManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first NPCManager whose Awake runs; a later one does not replace it.
    /// </summary>
    public static NPCManager Instance { get; private set; }

    /// <summary>
    /// Inspector-set pop-up and sliding panel. The pop-up grows in and shrinks back after a delay,
    /// and the panel tweens between the world positions of the In and Out anchors.
    /// </summary>
    [System.Serializable]
    public class PopUpInfo
    {
        [Header("PopUpInfo")]
        public GameObject PopUp;
        public string Text;
        [Header("InOutInfo")]
        public GameObject Out;
        public GameObject In;
        
        public GameObject MovingPanel;
        /// <summary>
        /// Activates the pop-up, bounces it to full size over 1 second and writes Text into its
        /// first child's Text component, so that child must carry one. DeScale then queues the
        /// shrink. Example: StartBattle passes 2, so the grow runs from 0 to 1 s and the shrink
        /// runs from 2 to 3 s.
        /// </summary>
        public void ScaleUp(float time)
        {
            PopUp.SetActive(true);
            LeanTween.scale(PopUp.GetComponent<RectTransform>(), Vector3.one, 1f).setEase(LeanTweenType.easeOutBounce);
            PopUp.transform.GetChild(0).GetComponent<Text>().text = Text;
            DeScale(time);
        }
        /// <summary>
        /// Scales to zero over 1 second once time seconds have passed; the pop-up stays active,
        /// only shrunk.
        /// </summary>
        public void DeScale(float time)
        {
            LeanTween.scale(PopUp.GetComponent<RectTransform>(), Vector3.zero, 1f).setDelay(time);
        }
        /// <summary>
        /// Tweens MovingPanel to the Out anchor's position over 1 second; MoveIn does the same
        /// toward In.
        /// </summary>
        public void MoveOut()
        {
            LeanTween.move(MovingPanel,Out.transform.position,1f);
        }
        public void MoveIn()
        {
            LeanTween.move(MovingPanel,In.transform.position,1f);
        }
    }
    /// <summary>
    /// TeamA_NPC[i] and TeamA_NPCManager[i] refer to the same unit, because AddToNPCList appends to
    /// both lists together; the team B lists follow the same rule.
    /// </summary>
    public List<NPCs> TeamA_NPC;
    public List<NPCs> TeamB_NPC;

    public List<NPCStateManager> TeamA_NPCManager;
    public List<NPCStateManager> TeamB_NPCManager;

    /// <summary>
    /// Pairs a unit type with the material ChangeTeamColor returns for it; each team has its own
    /// table.
    /// </summary>
    [System.Serializable]
    public class NPCMaterials {
        public NPCTypes Type;
        public Material NPCMaterial;
    }

    public NPCMaterials[] TeamAMaterials;
    public NPCMaterials[] TeamBMaterials;

    /// <summary>
    /// Live unit counts, raised on add and lowered on remove; EndBattle treats zero as that team
    /// being wiped out.
    /// </summary>
    public int TeamACount;
    public int TeamBCount;

    /// <summary>
    /// Its HideBattlePanel(true) is called once StartBattle succeeds.
    /// </summary>
    public ActiveDeactiveBattleStarted Reference;

    /// <summary>
    /// GridB is destroyed in Start outside sandbox mode, which is why StartBattle checks it for
    /// null before hiding it.
    /// </summary>
    public GameObject GridA;
    public GameObject GridB;

    public GameObject BattleCompleted;
    public GameObject BattleLoose;

    /// <summary>
    /// camm is enabled and moved onto the unit passed to ActivateActionCam, and its ActionCamera is
    /// handed that unit as its target.
    /// </summary>
    public GameObject camm;
    public GameObject Pause;

    /// <summary>
    /// Copies of TeamACount and TeamBCount made at the end of StartBattle; EndBattle subtracts the
    /// live counts from them to get each side's losses.
    /// </summary>
    public int TeamATotal;
    public int TeamBTotal;

    #region Complete Game Attributes
    public Text CompleteGameTotalTeamA;
    public Text CompleteGameKilledTeamA;
    public Text CompleteGameDeadTeamA;

    public Text CompleteGameTotalTeamB;
    public Text CompleteGameKilledTeamB;
    public Text CompleteGameDeadTeamB;
    #endregion

    #region Fail Game Attributes
    public Text FailGameTotalTeamA;
    public Text FailGameKilledTeamA;
    public Text FailGameDeadTeamA;

    public Text FailGameTotalTeamB;
    public Text FailGameKilledTeamB;
    public Text FailGameDeadTeamB;
    #endregion

    public PopUpInfo info;

    private void Awake()
    {
        if (Instance == null) {
            Instance = this;
        }
    }

    /// <summary>
    /// Clears BattleStarted so that NPCSpawner's placement input, which only reacts while it is
    /// false, is live again. Outside sandbox mode GridB is destroyed, since NPCSpawner only places
    /// team B units in sandbox mode.
    /// </summary>
    private void Start()
    {
        GameManager.Instance.BattleStarted = false;
        if (!GameManager.Instance.Sandbox) {
            Destroy(GridB);
        }
    }

    /// <summary>
    /// Appends to both lists of the team in the same call so their indices stay aligned, then
    /// raises that team's count. Any team other than TeamA goes to team B. Self needs an
    /// NPCStateManager, otherwise GetComponent adds a null entry to the manager list.
    /// </summary>
    public void AddToNPCList(NPCTeams Team, NPCBehaviour AI, Transform Self) {
        if (IsPlayerNPC(Team)) {
            TeamA_NPCManager.Add(Self.GetComponent<NPCStateManager>());
            TeamA_NPC.Add(new NPCs(AI,Self));
            TeamACount++;
        }
        else {
            TeamB_NPCManager.Add(Self.GetComponent<NPCStateManager>());
            TeamB_NPC.Add(new NPCs(AI, Self));
            TeamBCount++;
        }
    }

    /// <summary>
    /// Matches by AI.ID rather than by object reference, takes the entry out of both lists of the
    /// team and lowers its count. An ID with no match leaves the lists and the count unchanged.
    /// </summary>
    public void RemoveFromNPCList(NPCTeams Team, NPCBehaviour AI, Transform Self) {
        if (IsPlayerNPC(Team)) {
            for (int count = 0; count < TeamA_NPC.Count; count++) {
                if (TeamA_NPC[count].AI.ID.Equals(AI.ID)) {
                    TeamA_NPCManager.Remove(TeamA_NPCManager[count]);
                    TeamA_NPC.Remove(TeamA_NPC[count]);
                    TeamACount--;
                }
            }
        }
        else {
            for (int count = 0; count < TeamB_NPC.Count; count++) {
                if (TeamB_NPC[count].AI.ID.Equals(AI.ID)) {
                    TeamB_NPCManager.Remove(TeamB_NPCManager[count]);
                    TeamB_NPC.Remove(TeamB_NPC[count]);
                    TeamBCount--;
                }
            }
        }
    }


    /// <summary>
    /// Team is the attacker's own team. With GetFromCurrentAttackers the candidates are the units
    /// in the attacker's NPCAttackers list; otherwise they are every unit of the other team.
    /// Besides returning the target Transform, which is null when no candidate qualifies, the
    /// search sets TargetAI_B and calls AssignAttacker on Attacker_NPC.
    /// </summary>
    public Transform FindNearestNPC(NPCTeams Team, Transform Attacker_T, NPCBehaviour Attacker_NPC, bool GetFromCurrentAttackers) {
        Transform Attacker_Ref = null;
        Vector3 CurrentPos = Attacker_T.position;
        if (IsPlayerNPC(Team)) {
            if (GetFromCurrentAttackers) {
                Attacker_Ref = SearchForTargetNPC(TeamA_NPC, Attacker_NPC.NPCAttackers, CurrentPos, Attacker_NPC);
            }
            else {
                Attacker_Ref = SearchForTargetNPC(TeamA_NPC, TeamB_NPC, CurrentPos, Attacker_NPC);
            }
        }
        else {
            if (GetFromCurrentAttackers) {
                Attacker_Ref = SearchForTargetNPC(TeamB_NPC, Attacker_NPC.NPCAttackers, CurrentPos, Attacker_NPC);
            }
            else {
                Attacker_Ref = SearchForTargetNPC(TeamB_NPC, TeamA_NPC, CurrentPos, Attacker_NPC);
            }
        }
        return Attacker_Ref;
    }

    /// <summary>
    /// Prefers targets that few units are already attacking. Pass j accepts only targets with at
    /// most j current attackers, and j runs from 0 up to the size of the attacker's own team. find
    /// carries over between passes, so a later pass replaces the pick only with a strictly closer
    /// target. Distances are compared squared, so no square root is taken.
    /// </summary>
    private Transform SearchForTargetNPC(List<NPCs> Attackers, List<NPCs> Targets_POI, Vector3 CurrentPos, NPCBehaviour Attacker_NPC) {
        Transform Attacker_Ref = null;
        float find = Mathf.Infinity;
        // Example: X is at squared distance 4 with 2 attackers, Y is at 9 with 0. Pass 0 skips X
        // and picks Y (9); pass 1 skips X again; pass 2 accepts X because 4 < 9, and X is the
        // result.
        for (int j = 0; j < Attackers.Count + 1; j++) {
            for (int i = 0; i < Targets_POI.Count; i++) {
                Vector3 vecDist = Targets_POI[i].AITransform.position - CurrentPos;
                float diff = vecDist.sqrMagnitude;
                NPCBehaviour TargetAI = Targets_POI[i].AI;
                if (diff < find && GetAttackersCount(TargetAI) <= j) {
                    if (TargetAI != null) {
                        // A melee attacker skips a Dragon-era target before find is lowered, so a
                        // farther target can still be picked.
                        if(Targets_POI[i].AI.Era == NPCEra.Dragon && Attacker_NPC.GetComponent<NPCWeapon>().Weapon == NPCWeapons.MELEE) {
                            continue;
                        }
                        // Assignment happens on every improvement during the scan rather than once
                        // at the end, so the last improvement found is the one left on the
                        // attacker.
                        find = diff;

                        Attacker_Ref = Targets_POI[i].AITransform;
                        Attacker_NPC.TargetAI_B = TargetAI;
                        Attacker_NPC.AssignAttacker(Attacker_Ref, TargetAI);
                    }
                }
            }
        }
        return Attacker_Ref;
    }
    /// <summary>
    /// The figure that the pass threshold j is compared with.
    /// </summary>
    private int GetAttackersCount(NPCBehaviour TargetAI) {
        return TargetAI.CurrentAttackers;
    }

    /// <summary>
    /// Only TeamA counts as the player's side; every other NPCTeams value falls to the team B
    /// branches of the callers.
    /// </summary>
    public bool IsPlayerNPC(NPCTeams Team) {
        if (Team.Equals(NPCTeams.TeamA)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A field rather than a local: when no entry matches, ChangeTeamColor returns whatever an
    /// earlier call stored, or null before any match.
    /// </summary>
    private Material TempMaterial;
    /// <summary>
    /// Scans the team's table for the entry whose Type matches; with duplicate types, the last
    /// match wins.
    /// </summary>
    public Material ChangeTeamColor(NPCTeams Team, NPCTypes type) {
        if (IsPlayerNPC(Team)) {
            for (int i = 0; i < TeamAMaterials.Length; i++) {
                if (TeamAMaterials[i].Type == type) {
                    TempMaterial = TeamAMaterials[i].NPCMaterial;
                }
            }
        }
        else {
            for (int i = 0; i < TeamBMaterials.Length; i++) {
                if (TeamBMaterials[i].Type == type) {
                    TempMaterial = TeamBMaterials[i].NPCMaterial;
                }
            }
        }
        return TempMaterial;
    }

    /// <summary>
    /// Starts only when each team has at least one registered state manager; otherwise it shows the
    /// info pop-up for 2 seconds instead. On success every unit's StartBattle runs before
    /// BattleStarted is set, then the battle panel and grids are hidden and the pause control is
    /// shown.
    /// </summary>
    public void StartBattle()
    {
        if (TeamA_NPCManager.Count != 0 && TeamB_NPCManager.Count != 0)
        {
            for (int i = 0; i < TeamA_NPCManager.Count; i++)
            {
                TeamA_NPCManager[i].StartBattle();
            }

            for (int i = 0; i < TeamB_NPCManager.Count; i++)
            {
                TeamB_NPCManager[i].StartBattle();
            }
            GameManager.Instance.BattleStarted = true;
            Reference.HideBattlePanel(true);
            GridA.SetActive(false);
            if (GridB != null) {
                GridB.SetActive(false);
            }

            Pause.SetActive(true);
        }
        else
            info.ScaleUp(2f);
        // Runs on both paths, so the totals are refreshed even when the battle did not start; a
        // later successful call overwrites them.
        TeamATotal = TeamACount;
        TeamBTotal = TeamBCount;
    }

    public void MoveOut()
    {
        info.MoveOut();
    }
    public void MoveIn()
    {
        info.MoveIn();
    }

    /// <summary>
    /// Starts every registered unit with no team-size check, no BattleStarted flag and no UI
    /// change.
    /// </summary>
    public void StartBattleForMainMenu()
    {
        for (int i = 0; i < TeamA_NPCManager.Count; i++)
        {
            TeamA_NPCManager[i].StartBattle();
        }

        for (int i = 0; i < TeamB_NPCManager.Count; i++)
        {
            TeamB_NPCManager[i].StartBattle();
        }
    }

    /// <summary>
    /// Does nothing while both teams still have units. trans is the unit the action camera is
    /// pointed at. Outside sandbox mode the win check for team B comes before the loss check for
    /// team A, so if both counts are zero the result is a win.
    /// </summary>
    public void EndBattle(NPCBehaviour trans) {
        
        if (GameManager.Instance.Sandbox) {
            // In sandbox mode either side reaching zero counts as completion: the pending prefab
            // is cleared, gems are added, progress is saved and the camera always goes to trans.
            if (TeamACount == 0 || TeamBCount == 0) {
                GameManager.Instance.Prefab_to_Instantiate = null;
                GameManager.Instance.TaskComplete();
                SaveData.Instance.Gems = SaveData.Instance.Gems + 2525;
                ActivateActionCam(trans.transform);
                StartCoroutine(FadeActive(BattleCompleted, 1f));
                #region Display HUD Complete
                {
                    CompleteGameTotalTeamA.text = TeamATotal.ToString();
                    // Team A's kills are team B's losses. Example: TeamBTotal 5 with 2 team B
                    // units left gives 3 killed. Team A's dead are its own losses, and team B's
                    // killed and dead fields mirror these figures.
                    CompleteGameKilledTeamA.text = (TeamBTotal - TeamBCount).ToString();
                    CompleteGameDeadTeamA.text = (TeamATotal - TeamACount).ToString();

                    CompleteGameTotalTeamB.text = TeamBTotal.ToString();
                    CompleteGameKilledTeamB.text = (TeamATotal - TeamACount).ToString();
                    CompleteGameDeadTeamB.text = (TeamBTotal - TeamBCount).ToString();
                }
                #endregion

                GSF_SaveLoad.SaveProgress();
            }
        }
        else {
            // Outside sandbox mode only team B reaching zero is a win, and the action camera is
            // used only when trans is a team B unit.
            if (TeamBCount == 0) {
                GameManager.Instance.Prefab_to_Instantiate = null;
                GameManager.Instance.TaskComplete();
                if (trans.Team == NPCTeams.TeamB) {
                    ActivateActionCam(trans.transform);
                }
                StartCoroutine(FadeActive(BattleCompleted, 1f));
                #region Display HUD Complete
                {
                    CompleteGameTotalTeamA.text = TeamATotal.ToString();
                    CompleteGameKilledTeamA.text = (TeamBTotal - TeamBCount).ToString();
                    CompleteGameDeadTeamA.text = (TeamATotal - TeamACount).ToString();

                    CompleteGameTotalTeamB.text = TeamBTotal.ToString();
                    CompleteGameKilledTeamB.text = (TeamATotal - TeamACount).ToString();
                    CompleteGameDeadTeamB.text = (TeamBTotal - TeamBCount).ToString();

                }
                #endregion
            }
            else if (TeamACount == 0) {
                // Loss path: GameLoose is passed 1, and the camera goes to trans only when it is a
                // team A unit.
                GameManager.Instance.Prefab_to_Instantiate = null;
                GameManager.Instance.GameLoose(1);
                if (trans.Team == NPCTeams.TeamA) {
                    ActivateActionCam(trans.transform);
                }
                StartCoroutine(FadeActive(BattleLoose, 1f));
                #region Display HUD Fail
                {
                    FailGameTotalTeamA.text = TeamATotal.ToString();
                    FailGameKilledTeamA.text = (TeamBTotal - TeamBCount).ToString();
                    FailGameDeadTeamA.text = (TeamATotal - TeamACount).ToString();

                    FailGameTotalTeamB.text = TeamBTotal.ToString();
                    FailGameKilledTeamB.text = (TeamATotal - TeamACount).ToString();
                    FailGameDeadTeamB.text = (TeamBTotal - TeamBCount).ToString();
                }
                #endregion
            }
        }
    }

    /// <summary>
    /// Waits in scaled game time, so the result panel appears 1 second after EndBattle while time
    /// runs normally.
    /// </summary>
    IEnumerator FadeActive(GameObject obj, float time) {
        yield return new WaitForSeconds(time);
        obj.SetActive(true);
    }

    /// <summary>
    /// GetComponentInChildren also searches camm itself, so the ActionCamera may sit on camm or on
    /// any of its children. Without one, SetTarget is called on null and throws.
    /// </summary>
    public void ActivateActionCam(Transform Target) {
        camm.SetActive(true);
        camm.transform.position = Target.position;
        camm.GetComponentInChildren<ActionCamera>().SetTarget(Target);
    }
}
