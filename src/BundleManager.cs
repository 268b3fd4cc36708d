/*
 * Static registry of bundles by name, shared program-wide. It tracks bundles and unloads them but
 * never starts loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleManager
{
    public enum Scope
    {
        Global,
        Scene
    }

    private static Dictionary<string, Bundle> bundles = new Dictionary<string, Bundle>();

    public static Bundle Get(string pName)
    {
        Bundle bundle = null;

        if (bundles.ContainsKey(pName))
        {
            bundle = bundles[pName];
        }

        return bundle;
    }

    public static bool Has(string pName)
    {
        return bundles.ContainsKey(pName);
    }

    /// <summary>
    /// Keeps the first bundle registered under a name and ignores later ones.
    /// </summary>
    public static void Add(Bundle pBundle)
    {
        if (!bundles.ContainsKey(pBundle.name))
        {
            bundles.Add(pBundle.name, pBundle);
        }
    }

    /// <summary>
    /// Unloads every bundle and empties the registry.
    /// </summary>
    public static void Flush()
    {
        foreach (KeyValuePair<string, Bundle> pair in bundles)
        {
            pair.Value.Flush();
        }

        bundles.Clear();
    }

    /// <summary>
    /// Unloads only bundles of the given scope but keeps them registered, each back in Idle so Load
    /// can run again.
    /// </summary>
    public static void Flush(Scope pScope)
    {
        foreach (KeyValuePair<string, Bundle> pair in bundles)
        {
            if (pair.Value.scope == pScope)
            {
                pair.Value.Flush();
            }
        }
    }
}
