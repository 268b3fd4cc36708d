/*
 * Turns the object each frame so that its z axis points along the camera's rotation applied to
 * forward. With the default back vector the object faces toward the camera's view plane. Up is
 * either the fixed up vector or, in camera space, the camera's rotated up. Awake falls back to
 * Camera.main when no camera is assigned and normalizes both vectors.
 */
using UnityEngine;

/// <summary>
/// Face Camera
/// </summary>
public class FaceCamera : MonoBehaviour
{
    /// <summary>
    /// Variables
    /// </summary>
    public Vector3 forward = Vector3.back;
    public Vector3 up = Vector3.up;
    public Camera focusCamera;
    public bool cameraSpace;

    /// <summary>
    /// References
    /// </summary>
    protected Transform _transform;
    protected Transform transformCamera;
    
    /// <summary>
    /// Awake
    /// </summary>
    protected virtual void Awake()
    {
        _transform = transform;
            
        // The fallback runs once, so a main camera created later is not picked up.
        if (focusCamera == null) focusCamera = Camera.main;
        transformCamera = focusCamera == null ? null : focusCamera.transform;

        forward.Normalize();
        up.Normalize();
    }

    /// <summary>
    /// Update
    /// </summary>
    protected virtual void Update()
    {
        // LookAt aims z at a point one unit along the rotated direction from the object's own
        // position, so only the camera's rotation matters, not where it is.
        _transform.LookAt(_transform.position + transformCamera.rotation * forward, cameraSpace ? transformCamera.rotation * up : up);
    }
}
