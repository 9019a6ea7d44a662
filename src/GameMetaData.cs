/// <summary>
/// Serialized into the meta asset. Its index in GameMeta's list is the character ID used in save
/// data.
/// </summary>
[System.Serializable]
public class GameMetaData 
{
	public string CharacterName;
	public CharacterTypes CharacterType;
	public PurchaseTypes PurchaseType;
	public PlayerRanks RequiredRank;
	/// <summary>
	/// Indexed by upgrade ID: entry 0 is the base level, and the last entry is the highest upgrade.
	/// </summary>
	public CharacterAttribute[] CharacterAttributes;
}

[System.Serializable]
public class CharacterAttribute
{
	public UpgradeLevels UpgradeLevel;
	public float Health;
	public float Damage;
	public float Speed;
	public float HitAccuracy;
	public int CoinsPrice;
	public int GemsPrice;
}


/// <summary>
/// CHARACTER META CLASS : USE THIS CLASS TO REPLACE INDEXING REFERENCES OF OLD CODE BASE //
/// </summary>
/// <param name="charname">Charname.</param>
/// <param name="charType">Char type.</param>
/// <param name="purchaseType">Purchase type.</param>
/// <param name="requiredrank">Requiredrank.</param>
/// <param name="charAttribte">Char attribte.</param>
[System.Serializable]
public class CharacterMeta
{
	public string CharacterName;
	public CharacterTypes CharacterType;
	public PurchaseTypes PurchaseType;
	public PlayerRanks RequiredRank;
	/// <summary>
	/// A single level, not the whole array.
	/// </summary>
	public CharacterAttribute CharacterAttributes;

	public CharacterMeta(string charname, CharacterTypes charType, PurchaseTypes purchaseType, PlayerRanks requiredrank, CharacterAttribute charAttribte)
	{
		CharacterName = charname;
		CharacterType = charType;
		PurchaseType = purchaseType;
		RequiredRank = requiredrank;
		CharacterAttributes = charAttribte;
	}
}
