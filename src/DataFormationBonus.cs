/// <summary>
/// Serializable bonus formation resource with its total coin count.
/// </summary>
[System.Serializable]
public class DataFormationBonus
{
	public string resource;
	public int totalCoins;
}
