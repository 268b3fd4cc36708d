using UnityEngine;

public class GameObjectAction_LinkTransform : MonoBehaviour {
	
	/// <summary>
	/// The initialization method.
	/// </summary>
	public enum InitMethod {
		Awake,
		Start,
		Manual
	}
	
	//Variables
	public bool enabled = true;			//Determines whether or not transform linking should be enabled
	public bool enablePosition = true;	//Determines whether or not the link through position should be enabled
	public bool enableRotation = true;	//Determines whether or not the link through rotation should be enabled.
	public InitMethod initMethod;
	public Transform[] transforms;		//Transforms that will be linked

	private Vector3[] positions;		//positions of linked transforms
	private Quaternion[] rotations;		//Rotations of linked transforms
	private int count;
	private bool initialised;			//Determines whether or not data has been initialised
	private Transform _transform;
	
	void Awake() {
		
		//Get a cached reference to transform component
		_transform = transform;
		
		// _transform must be cached above before Init runs, because Init reads it.
		if(initMethod == InitMethod.Awake) {
			Init();
		}
	}
	
	void Start () {
		if(initMethod == InitMethod.Start) {
			Init();
		}
	}
	
	void Update () {
		
		if(initialised && enabled ) {
			
			for(int i = 0; i < count; i++) {
				
				if(enablePosition) {
					// Offsets are stored in local space, so linked objects follow this object's
					// position, rotation and scale.
					transforms[i].position = _transform.TransformPoint(positions[i]);
				}
				
				if(enableRotation) {
					// Quaternion order matters: this object's rotation first, then the offset
					// captured in Init.
					transforms[i].rotation = _transform.rotation * rotations[i];
				}
			}
		}
	}
	
	/// <summary>
	/// Caches the relevent relative transform data
	/// </summary>
	private void Init() {
		
		// Count and offsets are captured once, so later changes to the transforms array are not
		// picked up.
		count = transforms.Length;
		
		positions = new Vector3[count];
		rotations = new Quaternion[count];
		
		for(int i = 0; i < count; i++) {

			positions[i] = _transform.InverseTransformPoint(transforms[i].position);
			rotations[i] = Quaternion.Inverse(_transform.rotation) * transforms[i].rotation;
		}
		
		initialised = true;
	}
	
}
