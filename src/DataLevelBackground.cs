/*
 * Serializable background, midground and foreground texture assets, each with a scale and
 * position.
 */
using UnityEngine;

[System.Serializable]
public class DataLevelBackground
{
	[System.Serializable]
	public class TextureAsset
	{
		public string asset;
		public Vector3 scale;
		public Vector3 position;
	}

	public TextureAsset background;
	public TextureAsset midground;
	public TextureAsset foreground;
}
