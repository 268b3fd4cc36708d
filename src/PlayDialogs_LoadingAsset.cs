/*
 * Dialog type with no members of its own; all of its behaviour comes from Dialog.
 */
using UnityEngine;

public class PlayDialogs_LoadingAsset : Dialog
{
	/* UNITY */
}
