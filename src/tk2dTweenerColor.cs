/*
 * Fades one tk2d sprite's color from one color to another along an eased curve.
 */
using UnityEngine;

public class tk2dTweenerColor : Tweener
{
    public Color from;
    public Color to;
    public TweenHelper.EaseType ease;
    public tk2dBaseSprite sprite;

    private TweenHelper.EaseMethod easeMethod;
    private Color _color;

    public override void Init()
    {
        base.Init();
        easeMethod = TweenHelper.EaseMethods[(int)ease];
    }

    public override void Play(float pStartRatio, float pTime)
    {
        // Lerp(0) runs before base Play resets the ratio, so the sprite shows the from color
        // first; base Play then lerps to the start ratio.
        Lerp(0f);
        base.Play(pStartRatio, pTime);
    }

    public override void Lerp(float pRatio)
    {
        base.Lerp(pRatio);
        float __ratio = easeMethod(0f, 1f, ratio);
        sprite.color = from + (to - from) * __ratio;
    }
}
