/*
 * Asset read from a bundle's main asset, listing its objects along with a version and build
 * target.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BundleTableOfContents : ScriptableObject
{
    public int version;
    public string buildTarget;
    public List<string> objects;
}
