/*
 * Tints a TextMeshPro by multiplying its original color with startup once, then with tint whenever
 * tint changes.
 */
using UnityEngine;
using TMPro;

public class TMPAnimatedColor : MonoBehaviour
{
	public Color startup = new Color(1f, 1f, 1f, 1f);
	public Color tint;

	private TextMeshPro root;
	private Color _tint;

    private Color _base;

    private void Awake()
    {
        root = GetComponent<TextMeshPro>();
        // _base keeps the unmultiplied color, so repeated tints do not compound.
        _base = root.color;
        root.color = (_base * startup);
    }

    private void Update()
    {
        if(_tint != tint)
        {
            _tint = tint;
            root.color = (_base * tint);
        }
    }
}
