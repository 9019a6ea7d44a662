/// <summary>
/// The enumerations shared by the game's scripts, the meta data and the save file.
/// </summary>
public enum CharacterTypes { Melee, Ranged, Heavy, Epic }

public enum PurchaseTypes { Coins, Gems }

public enum PlayerRanks { Recruit, Veteran, Elite }

public enum UpgradeLevels { Basic, Advanced, Master }

public enum NPCTeams { TeamA, TeamB }

public enum NPCTypes { Infantry, Machine, Creature }

public enum NPCEra { Backline, Kamikaze, MageTower, Tanks, Dragon }

public enum NPCStates { Idle, Search, Chase, Attack, Dead }

public enum NPCWeapons { MELEE, PROJECTILE }
