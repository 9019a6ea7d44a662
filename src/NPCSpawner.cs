/*
 * Turns mouse clicks on the placement area into spawned units and keeps the price and member
 * labels in step with them. Before the battle starts, Update casts a ray from the main camera each
 * frame. In add mode, a held left button on a TeamA- or TeamB-tagged collider spawns the prefab
 * selected in GameManager, checks the team's cap and budget, parents the unit under its team and
 * copies stats onto it. In remove mode, a click on a unit's layer calls its RemoveNPC and reverses
 * the label change. The labels double as state: UpdateGUI parses the price text and the
 * "current/max" members text and writes them back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class NPCSpawner : MonoBehaviour
{
    [Header("Team A Attributes")]
    public Transform TeamAObjects;
    /// <summary>
    /// Sandbox cap on team A placements; countA tracks how many have been placed, and team B has
    /// the matching pair below.
    /// </summary>
    public int sandboxNumberTeamA;
    int countA = 0;
    /// <summary>
    /// Read back as numbers: Price must hold a plain integer, and Members must hold "current/max"
    /// starting with a digit, because UpdateGUI parses both.
    /// </summary>
    public Text TeamA_Price, TeamA_Members;
    public GameObject FullPanel;
    [Header("Team B Attributes")]
    public Transform TeamBObjects;
    public int sandboxNumberTeamB;
    int countB = 0;
    public Text TeamB_Price, TeamB_Members;
    [Header("Ignore Layer")]
    public LayerMask Mask;
    [Header("Levels Attributes")]
    public int[] LevelSpawnNumber;
    public int[] LevelCash;
    public GameObject SandboxModeTeamA, SandboxModeTeamsTrack;
    public Text InstructionForSandBox;

    enum Team
    {
        TeamA,
        TeamB
    }
    enum UpdateGUIType
    {
        Increment,
        Decrement
    }

    /// <summary>
    /// True is add mode and false is remove mode; ToggleAdd flips it.
    /// </summary>
    bool CanAdd = true;

    public Image AddRemoveButton;
    public Sprite Place, Remove;
    /// <summary>
    /// Shows the Place sprite while in remove mode and the Remove sprite while in add mode, so the
    /// icon names the mode that a press switches to.
    /// </summary>
    public void ToggleAdd()
    {
        if (CanAdd)
        {
            AddRemoveButton.sprite = Place;
            CanAdd = false;
        }
        else
        {
            AddRemoveButton.sprite = Remove;
            CanAdd = true;
        }
    }

    UpdateGUIType UpdateType;
    /// <summary>
    /// In sandbox mode both teams' labels reset to a price of 0 and 0/cap, and FullPanel moves
    /// under the sandbox team A panel. In level mode team B's labels are hidden, since only team A
    /// is placed, and team A starts with the level's cash and 0/limit members.
    /// </summary>
    private void Start()
    {
        if (GameManager.Instance.Sandbox)
        {
            SandboxModeTeamsTrack.SetActive(true);
            FullPanel.transform.SetParent(SandboxModeTeamA.transform);
            FullPanel.transform.localPosition = Vector3.zero;
            InstructionForSandBox.text = "SandBox";
            UpdateGUI(TeamA_Price, TeamA_Members, Team.TeamA);
            UpdateGUI(TeamB_Price, TeamB_Members, Team.TeamB);
        }
        else
        {
            TeamB_Price.gameObject.SetActive(false);
            TeamB_Members.gameObject.SetActive(false);
            UpdateGUI(TeamA_Price, TeamA_Members, LevelCash[GameManager.Instance.CurrentLevel - 1], LevelSpawnNumber[GameManager.Instance.CurrentLevel - 1]);
        }
    }
    private void Update()
    {
        // Placement and removal only run before the battle starts; Mask limits what the ray can
        // hit.
        if (!GameManager.Instance.BattleStarted)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, Mask))
            {
                // GetMouseButton is true on every frame the button is held, so dragging keeps
                // spawning units until a cap or budget check stops it.
                if (Input.GetMouseButton(0) && CanAdd)
                {
                    // Hits on layer 10, where removal looks for team A units, and on layer 5 do
                    // not spawn a unit.
                    if (hit.collider.CompareTag("TeamA") && hit.collider.gameObject.layer != 10 && hit.collider.gameObject.layer != 5)
                    {
                        if (GameManager.Instance.Prefab_to_Instantiate != null)
                        {
                            #region Checking Requirments

                            if (GameManager.Instance.Sandbox)
                            {
                                // Sandbox mode only caps the count and has no budget; placing
                                // there raises the price label instead of lowering it.
                                if (countA >= sandboxNumberTeamA)
                                    return;
                            }
                            else
                            {
                                if (countA >= LevelSpawnNumber[GameManager.Instance.CurrentLevel - 1])
                                    return;
                                // Level mode needs the remaining budget, read from the price
                                // label, to be positive and at least PriceOfObjectToInstantiate.
                                // Example with a price of 40 checked and deducted: 100 goes to 60,
                                // then to 20, and the third placement is refused because 20 < 40.
                                if (int.Parse(TeamA_Price.text) <= 0 || int.Parse(TeamA_Price.text) < GameManager.Instance.PriceOfObjectToInstantiate)
                                    return;
                            }
                            #endregion
                            // Team A units spawn rotated -90 degrees about Y and team B units +90,
                            // so the two sides face opposite ways.
                            GameObject Spawn = Instantiate(GameManager.Instance.Prefab_to_Instantiate, hit.point, Quaternion.Euler(new Vector3(0, -90, 0)));
                            Spawn.transform.SetParent(TeamAObjects);
                            // Dragon-era units are lifted 2 units above the hit point.
                            if (Spawn.GetComponent<NPCBehaviour>().Era == NPCEra.Dragon) {
                                Spawn.transform.position = new Vector3(Spawn.transform.position.x, Spawn.transform.position.y + 2f, Spawn.transform.position.z);
                            }
                            countA++;
                            // Sandbox mode adds the unit's price to a running cost, while level
                            // mode subtracts it from the budget; both raise the member count by
                            // one.
                            if (GameManager.Instance.Sandbox)
                                UpdateGUI(TeamA_Price, TeamA_Members, GameManager.Instance.MetaOfPlayer, UpdateGUIType.Increment, GameManager.Instance.Sandbox);
                            else
                                UpdateGUI(TeamA_Price, TeamA_Members, GameManager.Instance.MetaOfPlayer, UpdateGUIType.Decrement, GameManager.Instance.Sandbox);
                            // Team is set only after Instantiate, so the prefab's own Awake and
                            // OnEnable run before the team is known. AssignCharacterProperties
                            // then overwrites the prefab's stats.
                            Spawn.GetComponent<NPCBehaviour>().Team = NPCTeams.TeamA;
                            AssignCharacterProperties(Spawn);
                        }
                    }
                    else if (hit.collider.CompareTag("TeamB") && hit.collider.gameObject.layer != 11 && hit.collider.gameObject.layer != 5)
                    {
                        // Team B units can only be placed in sandbox mode.
                        if (GameManager.Instance.Prefab_to_Instantiate != null && GameManager.Instance.Sandbox)
                        {
                            if (countB >= sandboxNumberTeamB)
                                return;
                            GameObject Spawn = Instantiate(GameManager.Instance.Prefab_to_Instantiate, hit.point, Quaternion.Euler(new Vector3(0, 90, 0)));
                            Spawn.transform.SetParent(TeamBObjects);
                            countB++;
                            UpdateGUI(TeamB_Price, TeamB_Members, GameManager.Instance.MetaOfPlayer, UpdateGUIType.Increment, GameManager.Instance.Sandbox);
                            Spawn.GetComponent<NPCBehaviour>().Team = NPCTeams.TeamB;
                            AssignCharacterProperties(Spawn);
                        }
                    }
                }
                else if (Input.GetMouseButton(0) && CanAdd == false)
                {
                    // The unit clicked on, if any: its own price is given back or taken off.
                    NPCBehaviour Removed = hit.transform.gameObject.GetComponent<NPCBehaviour>();
                    // Removal picks the team by the hit collider's layer, 10 for team A and 11 for
                    // team B; a hit on any other layer changes nothing.
                    if (GameManager.Instance.Sandbox)
                    {
                        if (hit.collider.gameObject.layer == 10)
                        {
                            countA--;
                            // Uses the removed unit's own meta rather than the current selection,
                            // so its own price comes off the running cost and the member count
                            // drops by one, undoing the placement.
                            UpdateGUI(TeamA_Price, TeamA_Members, GameMeta.GetCharacterMeta(Removed.CharacterId, Removed.UpgradeId), UpdateGUIType.Decrement, GameManager.Instance.Sandbox);
                            hit.transform.gameObject.GetComponent<NPCBehaviour>().RemoveNPC();
                        }
                        else if (hit.collider.gameObject.layer == 11)
                        {
                            countB--;
                            UpdateGUI(TeamB_Price, TeamB_Members, GameMeta.GetCharacterMeta(Removed.CharacterId, Removed.UpgradeId), UpdateGUIType.Decrement, GameManager.Instance.Sandbox);
                            hit.transform.gameObject.GetComponent<NPCBehaviour>().RemoveNPC();
                        }
                    }
                    else
                    {
                        // Outside sandbox mode only team A units can be removed; the level-mode
                        // Increment also lowers the member count by one.
                        if (hit.collider.gameObject.layer == 10)
                        {
                            countA--;
                            // Outside sandbox removal refunds the removed unit's cost.
                            UpdateGUI(TeamA_Price, TeamA_Members, GameMeta.GetCharacterMeta(Removed.CharacterId, Removed.UpgradeId), UpdateGUIType.Increment, GameManager.Instance.Sandbox);
                            hit.transform.gameObject.GetComponent<NPCBehaviour>().RemoveNPC();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Copies the name, health, damage and speed from GameManager's current CharacterMeta, along
    /// with its UpgradeId, so a unit keeps the stats of the selection at the moment it was placed.
    /// The prefab needs NPCBehaviour and NPCMovement components.
    /// </summary>
    void AssignCharacterProperties(GameObject Character)
    {
        NPCBehaviour TempNPCBehaviour = Character.GetComponent<NPCBehaviour>();
        Character.name = GameManager.Instance.MetaOfPlayer.CharacterName;
        TempNPCBehaviour.Health = GameManager.Instance.MetaOfPlayer.CharacterAttributes.Health;
        TempNPCBehaviour.Damage = GameManager.Instance.MetaOfPlayer.CharacterAttributes.Damage;
        TempNPCBehaviour.UpgradeId = GameManager.Instance.UpgradeId;

        NPCMovement TempMovement = Character.GetComponent<NPCMovement>();
        TempMovement.MoveSpeed = GameManager.Instance.MetaOfPlayer.CharacterAttributes.Speed;
    }

    void CheckCount()
    {
        if (GameManager.Instance.Sandbox)
        {
            if (countA >= sandboxNumberTeamA)
                CanAdd = false;
            if (countB >= sandboxNumberTeamB)
                CanAdd = false;
        }

    }
    /// <summary>
    /// The member count moves by mode: in sandbox mode Increment adds a member, while in level mode
    /// Increment removes one (a refund) and Decrement adds one (a purchase). In both modes the
    /// price changes by the given meta's CoinsPrice. Example, level mode Decrement with price 100,
    /// CoinsPrice 40 and members "0/5": the labels become "60" and "1/5".
    /// </summary>
    void UpdateGUI(Text Price, Text TeamMembers, CharacterMeta MetaOfPlayer, UpdateGUIType GUIType, bool SandboxMode)
    {
        // Splitting on runs of non-digits turns "3/10" into ["3", "10"]: text[0] is the current
        // count and text[1] the cap.
        string[] text = Regex.Split(TeamMembers.text, @"\D+");
        int Members = int.Parse(text[1]);
        int CurrentMembers = int.Parse(text[0]);
        int CoinsPrice = int.Parse(Price.text);
        if (SandboxMode)
        {
            if (GUIType == UpdateGUIType.Increment)
            {
                Price.text = (CoinsPrice + MetaOfPlayer.CharacterAttributes.CoinsPrice) + string.Empty;
                TeamMembers.text = (CurrentMembers + 1).ToString() + "/" + Members;
            }
            else if (GUIType == UpdateGUIType.Decrement)
            {
                Price.text = (CoinsPrice - MetaOfPlayer.CharacterAttributes.CoinsPrice) + string.Empty;
                TeamMembers.text = (CurrentMembers - 1).ToString() + "/" + Members;
            }
        }
        else
        {
            if (GUIType == UpdateGUIType.Increment)
            {
                Price.text = (CoinsPrice + MetaOfPlayer.CharacterAttributes.CoinsPrice) + string.Empty;
                TeamMembers.text = (CurrentMembers - 1).ToString() + "/" + Members;
            }
            else if (GUIType == UpdateGUIType.Decrement)
            {
                Price.text = (CoinsPrice - MetaOfPlayer.CharacterAttributes.CoinsPrice) + string.Empty;
                TeamMembers.text = (CurrentMembers + 1).ToString() + "/" + Members;
            }

        }
    }
    /// <summary>
    /// Sandbox reset: the price becomes 0 and the members label becomes 0/cap for the given team;
    /// outside sandbox mode nothing is written. The current labels are parsed first, so they must
    /// already be numeric.
    /// </summary>
    void UpdateGUI(Text Price, Text TeamMembers, Team team)
    {
        string[] text = Regex.Split(TeamMembers.text, @"\D+");
        int Members = int.Parse(text[1]);
        int CurrentMembers = int.Parse(text[0]);
        int CoinsPrice = int.Parse(Price.text);

        if (GameManager.Instance.Sandbox)
        {
            Price.text = 0 + string.Empty;
            if (team == Team.TeamA)
            {
                TeamMembers.text = 0 + "/" + sandboxNumberTeamA;
            }
            else if (team == Team.TeamB)
            {
                TeamMembers.text = 0 + "/" + sandboxNumberTeamB;
            }
        }
    }
    /// <summary>
    /// Level start state: the price label takes the level's cash and the members label becomes
    /// 0/totalTeam. Example: LevelCash 500 and LevelSpawnNumber 6 give "500" and "0/6".
    /// </summary>
    void UpdateGUI(Text Price, Text TeamMembers, int totalAmount, int totalTeam)
    {
        string[] text = Regex.Split(TeamMembers.text, @"\D+");
        int Members = int.Parse(text[1]);
        int CurrentMembers = int.Parse(text[0]);
        int CoinsPrice = int.Parse(Price.text);

        Price.text = totalAmount + string.Empty;
        TeamMembers.text = 0 + "/" + totalTeam;
    }
}
