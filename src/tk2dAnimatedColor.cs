using UnityEngine;

public class tk2dAnimatedColor : MonoBehaviour
{
	public Color startup = new Color(1f, 1f, 1f, 1f);
	public Color tint;

	private tk2dBaseSprite root;
	private Color _tint;
	private Color _base;

	private void Awake()
	{
		root = GetComponent<tk2dBaseSprite>();
		_base = root.color;
		root.color = (_base * startup);
	}

	private void Update()
	{
		if (_tint != tint)
		{
			_tint = tint;
			root.color = (_base * tint);
		}
	}
}
