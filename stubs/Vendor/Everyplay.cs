// Stand-in for the Everyplay replay SDK: records nothing, so it is never recording or paused and no upload happens.
using System.Collections.Generic;

public static class Everyplay
{
	public delegate void UploadDidStartDelegate(int videoId);
	public delegate void UploadDidCompleteDelegate(int videoId);

	public static event UploadDidStartDelegate UploadDidStart;
	public static event UploadDidCompleteDelegate UploadDidComplete;

	public static bool IsRecording() { return false; }
	public static bool IsPaused() { return false; }
	public static void StartRecording() { }
	public static void StopRecording() { }
	public static void PauseRecording() { }
	public static void ResumeRecording() { }
	public static void ShowSharingModal() { }
	public static void SetMetadata(string pKey, object pValue) { }
	public static void SetMetadata(Dictionary<string, object> pValues) { }
}
