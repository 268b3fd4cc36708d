/*
 * Tweens a subject's position, Euler rotation and scale between from/to vectors in local or world
 * space, with a separate ease curve for each channel. Play records which axes actually differ and
 * seeds the working vectors from the from values. Every Lerp then eases the ratio, interpolates
 * only those axes and writes back only the channels that change. Axes whose from and to match keep
 * the from value.
 */
using UnityEngine;

public class TweenerEventedTransform : TweenerEvented
{
    public GameObject subject;
    public bool local;
    public Vector3 positionFrom;
    public Vector3 positionTo;
    public TweenHelper.EaseType positionEase;
    public Vector3 rotationFrom;
    public Vector3 rotationTo;
    public TweenHelper.EaseType rotationEase;
    public Vector3 scaleFrom;
    public Vector3 scaleTo;
    public TweenHelper.EaseType scaleEase;

    private Transform _transform;
    private Vector3 _position;
    private Quaternion _rotation;
    private Vector3 _eular;
    private Vector3 _scale;

    private bool _positionX;
    private bool _positionY;
    private bool _positionZ;

    private bool _rotationX;
    private bool _rotationY;
    private bool _rotationZ;

    private bool _scaleX;
    private bool _scaleY;
    private bool _scaleZ;

    private float _positionRatio;
    private float _rotationRatio;
    private float _scaleRatio;

    private TweenHelper.EaseMethod _positionMethod;
    private TweenHelper.EaseMethod _rotationMethod;
    private TweenHelper.EaseMethod _scaleMethod;

    public override void Init()
    {
        base.Init();
        // Init runs from Awake, so subject must be assigned before then.
        _transform = subject.transform;
        SetFromTransform();
        // The enum's integer value indexes EaseMethods directly; ease types changed after Init are
        // not picked up.
        _positionMethod = TweenHelper.EaseMethods[(int)positionEase];
        _rotationMethod = TweenHelper.EaseMethods[(int)rotationEase];
        _scaleMethod = TweenHelper.EaseMethods[(int)scaleEase];
    }
    private void SetFromTransform()
    {

        // Scale is read from localScale whatever local is set to, because world scale cannot be
        // assigned.
        if (local)
        {
            _position = _transform.localPosition;
            _rotation = _transform.localRotation;
            _eular = _rotation.eulerAngles;
        }
        else
        {
            _position = _transform.position;
            _rotation = _transform.rotation;
            _eular = _rotation.eulerAngles;
        }

        _scale = _transform.localScale;
    }

    public void SetTransfrom(Vector3 pPosition, Vector3 pEular, Vector3 pScale)
    {
        // Overwrites the working vectors and applies them to the subject at once; the next Play
        // reseeds them from the from values.
        _position = pPosition;
        _eular = pEular;
        _rotation.eulerAngles = _eular;
        _scale = pScale;

        if (local)
        {
            subject.transform.localPosition = _position;
            subject.transform.localRotation = _rotation;
        }
        else
        {
            subject.transform.position = _position;
            subject.transform.rotation = _rotation;
        }

        subject.transform.localScale = _scale;
    }

    public override void Play(float pStartRatio, float pTime)
    {
        // An axis is animated only when its from and to differ exactly; for example, from (0,1,0)
        // to (2,1,0) animates only x.
        _positionX = !(positionFrom.x == positionTo.x);
        _positionY = !(positionFrom.y == positionTo.y);
        _positionZ = !(positionFrom.z == positionTo.z);

        _rotationX = !(rotationFrom.x == rotationTo.x);
        _rotationY = !(rotationFrom.y == rotationTo.y);
        _rotationZ = !(rotationFrom.z == rotationTo.z);

        _scaleX = !(scaleFrom.x == scaleTo.x);
        _scaleY = !(scaleFrom.y == scaleTo.y);
        _scaleZ = !(scaleFrom.z == scaleTo.z);

        // Seeding from the from values holds each non-animated axis at that value.
        _position = positionFrom;
        _eular = rotationFrom;
        _scale = scaleFrom;
        // Base Play calls Lerp at the start ratio, so the flags and seeds must be set first.
        base.Play(pStartRatio, pTime);
    }

    public override void Lerp(float pRatio)
    {
        base.Lerp(pRatio);

        // The ease functions get 0 and 1 as bounds, so each returns an eased ratio that is then
        // applied per axis.
        if (_positionX || _positionY || _positionZ)
            _positionRatio = _positionMethod(0f, 1f, pRatio);

        if (_rotationX || _rotationY || _rotationZ)
            _rotationRatio = _rotationMethod(0f, 1f, pRatio);

        if (_scaleX || _scaleY || _scaleZ)
            _scaleRatio = _scaleMethod(0f, 1f, pRatio);

        // Example: from.x 0, to.x 10 and an eased ratio of 0.25 give x 2.5.
        if (_positionX)
            _position.x = positionFrom.x + (positionTo.x - positionFrom.x) * _positionRatio;
        if (_positionY)
            _position.y = positionFrom.y + (positionTo.y - positionFrom.y) * _positionRatio;
        if (_positionZ)
            _position.z = positionFrom.z + (positionTo.z - positionFrom.z) * _positionRatio;

        // Angles go through MathHelper.EulerWrap with the same eased ratio, not a straight linear
        // blend.
        if (_rotationX)
            _eular.x = MathHelper.EulerWrap(rotationFrom.x, rotationTo.x, _rotationRatio);
        if (_rotationY)
            _eular.y = MathHelper.EulerWrap(rotationFrom.y, rotationTo.y, _rotationRatio);
        if (_rotationZ)
            _eular.z = MathHelper.EulerWrap(rotationFrom.z, rotationTo.z, _rotationRatio);

        if (_scaleX)
            _scale.x = scaleFrom.x + (scaleTo.x - scaleFrom.x) * _scaleRatio;
        if (_scaleY)
            _scale.y = scaleFrom.y + (scaleTo.y - scaleFrom.y) * _scaleRatio;
        if (_scaleZ)
            _scale.z = scaleFrom.z + (scaleTo.z - scaleFrom.z) * _scaleRatio;

        if (_positionX || _positionY || _positionZ)
        {
            if(local)
            {
                _transform.localPosition = _position;
            }
            else
            {
                _transform.position = _position;
            }
        }

        if (_rotationX || _rotationY || _rotationZ)
        {
            // Euler angles are converted back to a quaternion here, so rotation axes that are not
            // animated still come from rotationFrom.
            _rotation.eulerAngles = _eular;

            if (local)
            {
                _transform.localRotation = _rotation;
            }
            else
            {
                _transform.rotation = _rotation;
            }
        }

        if (_scaleX || _scaleY || _scaleZ)
            _transform.localScale = _scale;
    }
}
