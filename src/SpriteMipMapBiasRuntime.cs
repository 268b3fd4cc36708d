/*
 * Applies bias as the sprite texture's mip map bias and sets that texture on the shared material,
 * in both Awake and Start.
 */
using UnityEngine;

public class SpriteMipMapBiasRuntime : MonoBehaviour {
	
	public float bias;
	private SpriteRenderer _renderer;
	private Material _material;
	
	void Awake() {
		Set();
	}
	
	// Use this for initialization
	void Start () {
		Set();
	}
	
	private void Set() {
		
		if(_renderer == null) {
			_renderer = GetComponent<SpriteRenderer>();		
		}
		
		// Does nothing if any piece is missing.
		if(_renderer != null && _renderer.sharedMaterial != null && _renderer.sprite != null) {
			Texture2D texture = _renderer.sprite.texture;
			texture.mipMapBias = bias;
			_renderer.sharedMaterial.mainTexture = texture;
		}
	}
	
}
