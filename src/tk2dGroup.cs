/*
 * Tints all tk2d sprites and text meshes under this object by multiplying each one's own base
 * color with a shared tint, and reapplies it whenever tint changes. Sprites that carry a
 * tk2dAnimatedColor are handled apart: their tint field is scaled instead of the sprite color.
 * Base colors are captured once in Init, and both Init and Start reset tint to startup.
 */
using System.Collections.Generic;
using UnityEngine;

public class tk2dGroup : MonoBehaviour
{
    public Color startup = new Color(1f, 1f, 1f, 1f);
    public Color tint;

    private tk2dBaseSprite[] sprites;
    private tk2dAnimatedColor[] animated;
    private tk2dTextMesh[] text;
    private Color _tint;

    private Color[] spritesBaseColor;
    private Color[] animatedBaseColor;
    private Color[] textBaseColor;

    private void Awake()
    {
        Init();
    }

    private void Start()
    {
        tint = startup;
        Tint();
    }

    private void Update()
    {
        if (_tint != tint)
        {
            _tint = tint;
            Tint();
        }
    }

    public void Init()
    {
        sprites = GetComponentsInChildren<tk2dBaseSprite>();
        text = GetComponentsInChildren<tk2dTextMesh>();

        List<tk2dBaseSprite> __sprites = new List<tk2dBaseSprite>(sprites);
        List<tk2dAnimatedColor> __animated = new List<tk2dAnimatedColor>();

        for (int i = 0; i < __sprites.Count; i++)
        {
            // Moving a sprite to the animated list removes it from __sprites, and i-- keeps the
            // next element from being skipped.
            tk2dAnimatedColor __animatedColor = __sprites[i].GetComponent<tk2dAnimatedColor>();

            if (__animatedColor != null)
            {
                __animated.Add(__animatedColor);
                __sprites.RemoveAt(i);
                i--;
            }
        }

        sprites = __sprites.ToArray();
        animated = __animated.ToArray();

        spritesBaseColor = new Color[sprites.Length];

        for (int i = 0; i < sprites.Length; i++)
            spritesBaseColor[i] = sprites[i].color;

        textBaseColor = new Color[text.Length];

        for (int i = 0; i < text.Length; i++)
            textBaseColor[i] = text[i].color;

        animatedBaseColor = new Color[animated.Length];

        // Animated entries store the component's tint as their base, not the sprite's color.
        for (int i = 0; i < animated.Length; i++)
            animatedBaseColor[i] = animated[i].tint;

        tint = startup;

        Tint();
    }

    private void Tint()
    {
        // Example: base (1,0.5,0,1) times tint (0.5,0.5,0.5,1) gives (0.5,0.25,0,1); multiplying
        // the stored base keeps tints from compounding.
        for (int i = 0; i < sprites.Length; i++)
            sprites[i].color = spritesBaseColor[i] * tint;

        for (int i = 0; i < text.Length; i++)
            text[i].color = textBaseColor[i] * tint;

        for (int i = 0; i < animated.Length; i++)
            animated[i].tint = animatedBaseColor[i] * tint;
    }

    private void ForceBuild()
    {
        for (int i = 0; i < sprites.Length; i++)
            sprites[i].ForceBuild();

        for (int i = 0; i < text.Length; i++)
            text[i].ForceBuild();
    }
}
