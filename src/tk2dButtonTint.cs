/*
 * Tints a set of tk2d sprites and text meshes while a touch button is held. Pressing applies one
 * color to everything, and release or cancel restores the colors captured in Awake. Text meshes
 * keep two colors each, stored as a pair in one row of colorsText.
 */
using UnityEngine;

public class tk2dButtonTint : InputColliderTouchButton
{
    public tk2dBaseSprite[] tintableSprites;
    public tk2dTextMesh[] tintableText;
    public Color color;

    protected Color[] colorsSprites;
    protected Color[,] colorsText;

    protected virtual void Awake()
    {
        colorsSprites = new Color[tintableSprites.Length];
        // Column 0 holds color and column 1 holds color2 for each text mesh.
        colorsText = new Color[tintableText.Length, 2];

        for (int i = 0; i < tintableSprites.Length; i++)
            colorsSprites[i] = tintableSprites[i].color;

        for (int i = 0; i < tintableText.Length; i++)
        {
            colorsText[i, 0] = tintableText[i].color;
            colorsText[i, 1] = tintableText[i].color2;
        }
    }

    public void Tint(Color pColor)
    {
        for (int i = 0; i < tintableSprites.Length; i++)
            tintableSprites[i].color = pColor;

        for (int i = 0; i < tintableText.Length; i++)
        {
            tintableText[i].color = pColor;
            tintableText[i].color2 = pColor;
        }
    }

    /// <summary>
    /// The arrays must be at least as long as the tintable lists and indexed in the same order.
    /// </summary>
    public void Tint(Color[] pSpriteColor, Color[,] pTextColor)
    {
        for (int i = 0; i < tintableSprites.Length; i++)
            tintableSprites[i].color = pSpriteColor[i];

        for (int i = 0; i < tintableText.Length; i++)
        {
            tintableText[i].color = pTextColor[i, 0];
            tintableText[i].color2 = pTextColor[i, 1];
        }
    }

    protected override void Input_Pressed() //This will fire when the object is pressed
    {
        base.Input_Pressed();
        Tint(color);
    }

    protected override void Input_Released() //This will fire when the pressed object was released on the object
    {
        base.Input_Released();
        // Restores the Awake snapshot, so color changes made elsewhere after Awake are lost on
        // release.
        Tint(colorsSprites, colorsText);
    }

    protected override void Input_Canceled() //This will fire when the pressed object has been released anywhere
    {
        base.Input_Canceled();
        Tint(colorsSprites, colorsText);
    }
}
