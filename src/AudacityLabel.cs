/*
 * Holds one serializable label: a name and a time range, which default to an empty name and a
 * zero-length range.
 */
using UnityEngine;

[System.Serializable]
public class AudacityLabel 
{
	public string name;
	public Range time;
	
	public AudacityLabel() 
	{
		time = new Range(0, 0);
		name = string.Empty;
	}
	
	public AudacityLabel(float pTimeFrom, float pTimeTo, string pName) 
	{
		time = new Range(pTimeFrom, pTimeTo);
		name = pName;
	}
}
