/*
 * Parses tab-separated label text into a list of labels, then turns each label's start and end
 * times into audio player events that call the given callbacks. Each Parse call replaces the whole
 * list, so labels from an earlier parse are lost.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AudacityLabelManager
{	
	public List<AudacityLabel> labels = new List<AudacityLabel>();
	
	public AudacityLabelManager() {}
	
	public AudacityLabelManager(TextAsset pLableFile)
	{
		Parse(pLableFile);
	}

	public void Parse(TextAsset pLableFile)
	{
		Parse(pLableFile.text);
	}
	
	public void Parse(string pLableData)
	{
		int i;
		float timeFrom = -1;
		float timeTo = -1;
		
		labels = new List<AudacityLabel>();
		
		// Only '\n' separates lines, so a '\r' before it stays at the end of the line's last
		// field.
		string[] lines = pLableData.Split(new char[]{'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		for (i=0; i<lines.Length; i++)
		{
			string[] entries = lines[i].Split(new char[]{'\t'}, System.StringSplitOptions.RemoveEmptyEntries);
			// Lines without exactly three non-empty tab fields are skipped, and because empty
			// entries are removed, a line with an empty name is skipped too.
			if (entries.Length == 3)
			{
				
				// Times are read with the invariant culture, so the decimal separator is a dot; a
				// line whose times fail to parse is dropped silently.
				if (float.TryParse(entries[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out timeFrom) &&
				    float.TryParse(entries[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out timeTo) )
				{
					labels.Add(new AudacityLabel(timeFrom, timeTo, entries[2]));
				}
			}
		}
	}
	
	/// <summary>
	/// Each label yields an enter event at its start and an exit event at its end, in label order
	/// rather than time order; a null callback leaves that side out, e.g. two labels with only
	/// pOnEnter give two events.
	/// </summary>
	public AudioPlayerEvent[] GenerateAudioEvents(System.Action<AudioPlayer> pOnEnter = null, System.Action<AudioPlayer> pOnExit = null)
	{
		int i;
		List<AudioPlayerEvent> events = new List<AudioPlayerEvent>();
		for(i=0; i<labels.Count; i++)
		{
			if (pOnEnter != null)
				events.Add(new AudioPlayerEvent(labels[i].time.from, pOnEnter));
			if (pOnExit != null)
				events.Add(new AudioPlayerEvent(labels[i].time.to, pOnExit));
		}
		return events.ToArray();
	}
}
