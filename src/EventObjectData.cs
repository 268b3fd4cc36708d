/// <summary>
/// Serializable event name and optional parameter. Call fires the named event only if it is
/// registered, and passes an empty parameter as null.
/// </summary>
[System.Serializable]
public class EventObjectData
{
	public string name;
	public string parameter;

	public void Call()
	{
		if (string.IsNullOrEmpty(name)) return;

		EventObject e = EventManager.Get(name);
		if (e != null) e.Call(string.IsNullOrEmpty(parameter) ? null : parameter);
	}
}
