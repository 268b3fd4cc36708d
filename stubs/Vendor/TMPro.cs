// Stand-in for TextMeshPro (TMPro): text components keep their text and color; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TMP_Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class TextMeshPro : TMP_Text { }
}
