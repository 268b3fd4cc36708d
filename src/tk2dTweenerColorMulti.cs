/*
 * Blends one sprite's color through a list of colors, treating the eased ratio as a position along
 * the list.
 */
using UnityEngine;

public class tk2dTweenerColorMulti : Tweener
{
    public Color[] colors;
    public TweenHelper.EaseType ease;
    public tk2dBaseSprite sprite;

    private TweenHelper.EaseMethod easeMethod;
    private int index;
    private int indexNext;

    public override void Init()
    {
        base.Init();
        easeMethod = TweenHelper.EaseMethods[(int)ease];
    }

    public override void Lerp(float pRatio)
    {
        base.Lerp(pRatio);
        // Clamp01 keeps the indices inside the array when an ease overshoots.
        float __ratio = Mathf.Clamp01(easeMethod(0f, 1f, ratio));
        float __total = colors.Length - 1;
        // Example: with 3 colors, ratio 0.75 gives position 1.5, which blends colors 1 and 2
        // halfway.
        index = Mathf.FloorToInt(__ratio * __total);
        indexNext = Mathf.CeilToInt(__ratio * __total);
        sprite.color = colors[index] + (colors[indexNext] - colors[index]) * (__ratio * __total - index);
    }
}
