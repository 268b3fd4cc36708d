/*
 * Pushes the inspector color into a material's shader property, and only on frames where it
 * differs from the last value applied.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatedMaterialColor : MonoBehaviour
{
    public bool clone;
    public string shaderParamName = "_Color";
    public Color color = Color.white;

    private Material material;
    private Color _color;

    private void Awake()
    {
        // Clone selects this renderer's own material instance; otherwise the shared material
        // changes every renderer that uses it.
        if (clone)
            material = GetComponent<Renderer>().material;
        else
            material = GetComponent<Renderer>().sharedMaterial;
    }

    private void Update()
    {
        if(_color != color)
        {
            _color = color;
            material.SetColor(shaderParamName, _color);
        }
    }
}
