/*
 * Extends the base Set by picking the tk2d platform indexed by qualitySetting: 0 is "4x" and 2 is
 * "1x".
 */
using UnityEngine;

public class GlobalQualityManager : CymeLio.QualityManager
{
    private static readonly string[] TK2D = new string[]{"4x", "2x", "1x"};

    public override void Set()
    {
        base.Set();

        tk2dSystem.CurrentPlatform = TK2D[qualitySetting];
    }
}
