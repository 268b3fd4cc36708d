// Stand-in for 2D Toolkit (tk2d): sprites and text meshes keep their values; nothing is drawn.
using UnityEngine;

public class tk2dSystem
{
	public static string CurrentPlatform = "";
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;

	public bool SetSprite(string pSpriteName) { return true; }
	public void ForceBuild() { }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50f, 50f);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;

	public void ForceBuild() { }
}
