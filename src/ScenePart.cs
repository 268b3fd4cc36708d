/*
 * Scene fragment that loads its named parent scene when no Scene is active.
 */
using UnityEngine;

public class ScenePart : MonoBehaviour
{
	public string parentScene;

	protected bool loadingParentScene;

	protected virtual void Awake()
	{
		// Unity's bool conversion also treats a destroyed scene object as missing.
		loadingParentScene = !Global.scene;
		if (loadingParentScene) Application.LoadLevel(parentScene);
	}
}
