/// <summary>
/// Serializable ability entry: type, text, icons, multiplier, price and ownership flags.
/// </summary>
[System.Serializable]
public class DataAbility
{
	public enum Type { CoinSatchel, AirTank, Boots }

	public Type type;

	public string name;
	public string description;
	public string icon;
	public string mapRibbonIcon;

	public float multiplier;

	public int cost;
	public bool isPremium;
	public bool owned;
}
