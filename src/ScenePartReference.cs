using UnityEngine;

/// <summary>
/// Serializable so instances can be stored and edited in Unity's inspector when held in a
/// serialized field.
/// </summary>
[System.Serializable]
public class ScenePartReference {

	public string name;					//Scene to load
	public float loadWeight;			//Weight to assign to progress percentage
	public bool active;					//Flag determining whether scene should be loaded
	
	/// <summary>
	/// Create a new scene part reference.
	/// </summary>
	/// <param name="pName">Scene name.</param>
	/// <param name="pLoadWeight">Load weight.</param>
	/// <param name="pActive">if set to <c>true</c> [p active].</param>
	public ScenePartReference(string pName, float pLoadWeight, bool pActive) {
		name = pName;
		loadWeight = pLoadWeight;
		active = pActive;	
	}
}
