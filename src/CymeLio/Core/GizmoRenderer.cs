/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

namespace CymeLio.Core
{
public class GizmoRenderer : MonoBehaviour {
}
}
