using UnityEngine;

/// <summary>
/// Game state that lives across scenes: the mode and level being played, the unit selected for
/// placement and the result of the last battle.
/// </summary>
public class GameManager
{
    private static GameManager instance;

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }

    public bool Sandbox;
    public bool BattleStarted;
    // 1-based, as NPCSpawner indexes its level arrays with CurrentLevel - 1.
    public int CurrentLevel = 1;
    public int UpgradeId;
    public GameObject Prefab_to_Instantiate;
    public CharacterMeta MetaOfPlayer;
    public int PriceOfObjectToInstantiate;
    public string GameStatus;

    public void TaskComplete()
    {
        GameStatus = "Complete";
    }

    public void GameLoose(int reasonIndex)
    {
        GameStatus = "Loose";
    }
}
