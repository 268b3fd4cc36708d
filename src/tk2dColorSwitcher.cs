/*
 * Steps every listed sprite through a color list, one entry every interval seconds, then either
 * cycles back to the first or holds the last.
 */
using System.Collections.Generic;
using UnityEngine;

public class tk2dColorSwitcher : MonoBehaviour
{
    public Color[] colors;
    public float interval;
    public List<tk2dBaseSprite> sprites;
    public bool playOnStart;
    public bool loop;

    private int index;
    private float time;
    private bool _active;

    private void Start()
    {
        if (playOnStart)
            Play();
    }

    private void Update()
    {
        if (_active)
        {
            time += Time.deltaTime;

            if (time >= interval)
            {
                // Keeps the overflow time; only one step is taken per frame even if several
                // intervals passed.
                time %= interval;
                index++;

                if (index >= colors.Length)
                {
                    // Example: with 3 colors and no loop, index 3 becomes 2 and stops, so the last
                    // color is set again.
                    if (!loop)
                    {
                        index = colors.Length - 1;
                        _active = false;
                    }
                }

                index %= colors.Length;
                SetColor(colors[index]);
            }
        }
    }

    public void Play()
    {
        time = 0f;
        index = 0;
        SetColor(colors[0]);
        _active = true;
    }

    public void SetColor(Color pColor)
    {
        for (int i = 0; i < sprites.Count; i++)
            sprites[i].color = pColor;
    }
}
