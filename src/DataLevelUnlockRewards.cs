/// <summary>
/// Serializable type with no fields.
/// </summary>
[System.Serializable]
public class DataLevelUnlockRewards
{
}
