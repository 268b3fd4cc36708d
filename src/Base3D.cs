/*
 * Caches its transform and snapshots world position, rotation and local scale at Awake.
 * SetPosition updates the cached position and the transform together; the other snapshots are not
 * written back.
 */
using UnityEngine;

public class Base3D : MonoBehaviour
{
    [HideInInspector]
    public Vector3 position;
    [HideInInspector]
    public Quaternion rotation;
    [HideInInspector]
    public Vector3 scale;

    protected Transform _transform;

    public virtual void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {
        _transform = transform;
        position = _transform.position;
        rotation = _transform.rotation;
        scale = _transform.localScale;
    }

    public void SetPosition(Vector3 pPosition)
    {
        position = pPosition;
        _transform.position = position;
    }
}
