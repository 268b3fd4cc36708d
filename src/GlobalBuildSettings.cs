/*
 * A serializable list of named build variables with get and update-or-add helpers; bundleID reads
 * the variable named by BUILDVARIABLE_BUNDLEID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GlobalBuildSettings
{
    public enum Type
    {
        Development,
        /// <summary>
        /// Development keeps the default value 0, while Release and Publish are set explicitly to 2
        /// and 3.
        /// </summary>
        Release = 2,
        Publish = 3
    }
    public Type type;
    public const string BUILDVARIABLE_PRODUCTNAME = "PRODUCT NAME";
    public const string BUILDVARIABLE_BUNDLEID = "BUNDLE ID";
    public const string BUILDVARIABLE_BUILDNUMBER = "BUILD NUMBER";
    public const string BUILDVARIABLE_BUILDINT = "BUILD INT";
    public const string BUILDVARIABLE_BUILDNUMBER_SLOTS = "BUILD NUMBER SLOTS";
    public const string BUILDVARIABLE_BUILDSHA = "BUILD SHA";

    public List<GlobalBuildVariable> variables;

    public string bundleID{get{return Variables_Get(BUILDVARIABLE_BUNDLEID);}}

    /// <summary>
    /// Overwrites the first variable with a matching name, or appends a new one when none matches,
    /// so this method never adds a second entry under an existing name.
    /// </summary>
    public void Variables_Set(string pName, string pValue)
    {
        for(int i=0; i<variables.Count;i++)
        {
            if(variables[i].name == pName)
            {
                variables[i].value = pValue;
                return;
            }
        }
        variables.Add(new GlobalBuildVariable(pName, pValue));
    }
    
    /// <summary>
    /// Scans the whole list and keeps the last match, so a later duplicate wins; returns null when
    /// the name is absent.
    /// </summary>
    public string Variables_Get(string pName)
    {
        string value = null;
        for(int i=0; i<variables.Count;i++)
        {
            if(variables[i].name == pName) value = variables[i].value;
        }
        return value;
    }
}

[Serializable]
public class GlobalBuildVariable
{
	public string name;
	public string value;
    public GlobalBuildVariable(string pName, string pValue)
    {
        name = pName;
        value = pValue;
    }
}
