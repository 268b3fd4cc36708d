/*
 * Dialog manager that registers itself as GlobalReference.dialogs after the base Awake has run.
 */
using UnityEngine;

[System.Serializable]
public class GlobalDialogs : DialogManager
{
	protected override void Awake ()
	{
		base.Awake ();
		GlobalReference.dialogs = this;
	}
}
