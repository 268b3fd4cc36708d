using UnityEngine;

public class LayerSwitcher : MonoBehaviour
{
	public int layer;

	/// <summary> Awake is called when the script instance is being loaded </summary>
	protected virtual void Awake()
	{

	}

	// Use this for initialization
	protected virtual void Start()
	{
		// Applied in Start, after every Awake has run, to this object and its children.
		UnityHelper.SetLayerRecursively(gameObject, layer);
	}
}
