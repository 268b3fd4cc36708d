/*
 * Sets the sprite's color to the color it had in Awake times tint, and recomputes it only when
 * tint changes.
 */
using UnityEngine;

public class tk2dAnimatedColor : MonoBehaviour
{
	public Color tint;

	private tk2dBaseSprite root;
	private Color _tint;
	private Color _base;

	private void Awake()
	{
		root = GetComponent<tk2dBaseSprite>();
		_base = root.color;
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
