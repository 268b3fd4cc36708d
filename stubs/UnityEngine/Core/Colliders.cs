// Stand-in for the Unity engine (UnityEngine): colliders and hit tests without physics (a hit is the host's pointer target, or a box that spans the screen); a trigger passes only between enabled colliders on active objects.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class Collider : Component
	{
		public bool enabled = true;

		public bool Raycast(Ray pRay, out RaycastHit pHit, float pMaxDistance)
		{
			pHit = default(RaycastHit);
			if (!Engine.IsPointed(this, enabled)) return false;
			// Distance is measured to the collider's z plane and is zero for a parallel ray, while
			// Unity measures to the collider's surface.
			float d = pRay.direction.z == 0f ? 0f : (transform.position.z - pRay.origin.z) / pRay.direction.z;
			pHit = new RaycastHit { collider = this, distance = d, point = pRay.GetPoint(d), normal = -pRay.direction };
			return d <= pMaxDistance;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Collider2D : Behaviour
	{
		/// <summary>
		/// pPoint is ignored, unlike in Unity, and 2D boxes never count as spanning the screen.
		/// </summary>
		public bool OverlapPoint(Vector2 pPoint) { return Engine.IsPointed(this, enabled); }
	}

	public class BoxCollider2D : Collider2D { }

	public static partial class Engine
	{
		internal static bool IsPointed(Component pCollider, bool pEnabled)
		{
			GameObject go = pCollider.gameObjectField;
			return pEnabled && !pCollider.destroyed && (go == pointerTarget || SpansScreen(pCollider as BoxCollider)) && !go.prefab && go.activeInHierarchy;
		}

		public static void SendTrigger(GameObject pA, Collider pColliderA, GameObject pB, Collider pColliderB, string pMessage)
		{
			if (!Touchable(pColliderA) || !Touchable(pColliderB)) return;
			pA.SendMessage(pMessage, pColliderB, SendMessageOptions.DontRequireReceiver);
			pB.SendMessage(pMessage, pColliderA, SendMessageOptions.DontRequireReceiver);
		}

		static bool Touchable(Collider pCollider)
		{
			return pCollider != null && pCollider.enabled && pCollider.gameObject.activeInHierarchy;
		}

		static bool SpansScreen(BoxCollider pBox)
		{
			if (pBox == null) return false;
			Vector3 s = Vector3.Scale(pBox.size, pBox.transform.lossyScale);
			return Mathf.Abs(s.x) >= Screen.width && Mathf.Abs(s.y) >= Screen.height;
		}
	}
}
