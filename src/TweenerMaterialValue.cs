/*
 * Tweens named float properties on a renderer material, each across its own Range, using one eased
 * ratio per step.
 */
using System;
using UnityEngine;

public class TweenerMaterialValue : Tweener
{
    [Serializable]
    public struct MaterialPropertyFloat
    {
        public string name;
        public Range range;
    }

    public GameObject subject;
    public bool shared = true;
    public TweenHelper.EaseType ease;
    public MaterialPropertyFloat[] floats;

    protected Material _material;
    protected TweenHelper.EaseMethod easeMethod;

    public override void Init()
    {
        base.Init();

        if(subject == null)
            subject = gameObject;

        easeMethod = TweenHelper.EaseMethods[(int)ease];
        // Shared writes affect every renderer that uses the material; otherwise Renderer.material
        // gives this renderer its own instance.
        _material = shared ? subject.GetComponent<Renderer>().sharedMaterial : subject.GetComponent<Renderer>().material;
    }

    public override void Play(float pStartRatio, float pTime)
    {
        // The ease is looked up again on each Play, so changes to ease made after Init take
        // effect.
        easeMethod = TweenHelper.EaseMethods[(int)ease];
        base.Play(pStartRatio, pTime);
    }

    public override void Lerp(float pRatio)
    {
        base.Lerp(pRatio);
        int i;
        float __ratio = easeMethod(0f, 1f, pRatio);

        for (i = 0; i < floats.Length; i++)
        {
            _material.SetFloat(floats[i].name, floats[i].range.Lerp(__ratio));
        }
    }
}
