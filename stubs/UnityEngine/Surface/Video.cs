// Stand-in for Unity's video module (UnityEngine.Video): the namespace the game imports; no video is played.
namespace UnityEngine.Video
{
	/// <summary>
	/// No members, unlike Unity's VideoPlayer.
	/// </summary>
	public class VideoPlayer : Behaviour { }
}
