/*
 * Registers itself globally and starts the WatchKit bridge when Init is called.
 */
using UnityEngine;
using WatchKit;

public class WatchKitUnityManager : MonoBehaviour
{
	private void Awake()
	{
		GlobalReference.watchKitManager = this;
	}

	public void Init()
	{
		WatchKitBridge.Init();
	}
}
