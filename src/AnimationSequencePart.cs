/*
 * Describes one named step of a sequence: a GameObject with an optional clip on its Animation
 * component, optionally hidden until it is played.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationSequencePart
{
    public string name;
    public string animation;
    public GameObject gameObject;
    public bool hideOnStart;

    public void Init()
    {
        // Samples the clip at a small time so the object shows the clip's opening pose, then
        // disables the state so it does not keep playing; an empty clip name skips this.
        if (animation.Length > 0)
        {
            gameObject.GetComponent<Animation>()[animation].time = 0.01f;
            gameObject.GetComponent<Animation>()[animation].enabled = true;
            gameObject.GetComponent<Animation>().Sample();
            gameObject.GetComponent<Animation>()[animation].enabled = false;
        }

        if (hideOnStart)
            Hide();
    }

    public bool Play()
    {
        if (hideOnStart)
            Show();

        return animation.Length > 0 ? gameObject.GetComponent<Animation>().Play(animation) : false;
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Show()
    {
        gameObject.SetActive(true);
    }
}
