/*
 * Pairs a dialog name with a Resources path for DialogManager.Open.
 */
using UnityEngine;

/// <summary>
/// DialogResource
/// </summary>
[System.Serializable]
public class DialogResource
{
    public string name;
    public string path;
}
