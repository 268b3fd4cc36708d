using UnityEngine;

/// <summary>
/// Sets the MipMapBias on one or more textures.
/// </summary>
public class TextureMipMapBias : MonoBehaviour {

	public Texture2D[] textures;
	
	public float bias;
	
	public void Awake() {
		Set();
	}
	
	public void Set() {
		
		// The bias goes on the texture assets themselves, shared by all users.
		for(int i = 0; i < textures.Length; i++) {
			textures[i].mipMapBias = bias;
		}
		
	}
	
	
}
