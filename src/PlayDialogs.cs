/*
 * Publishes this dialog manager as PlayGlobal.dialogs after base initialization.
 */
using UnityEngine;

[System.Serializable]
public class PlayDialogs : DialogManager {

	protected override void Awake ()
	{
		base.Awake ();
		PlayGlobal.dialogs = this;
	}
}
