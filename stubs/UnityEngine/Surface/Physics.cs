// Stand-in for Unity's rigidbodies and particle systems: they keep their values; no physics or particles are simulated.
namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void MovePosition(Vector3 pPosition) { transform.position = pPosition; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public bool isKinematic;

		public void AddForce(Vector2 pForce, ForceMode2D pMode = ForceMode2D.Force)
		{
			if (!isKinematic) velocity += pForce / mass * (pMode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}

		/// <summary>
		/// The position is ignored, so no torque results, whereas in Unity an off-center force also
		/// turns the body.
		/// </summary>
		public void AddForceAtPosition(Vector2 pForce, Vector2 pPosition, ForceMode2D pMode = ForceMode2D.Force) { AddForce(pForce, pMode); }
	}

	public class ParticleSystem : Component
	{
		public int maxParticles = 1000;

		public void Play() { }
		public void Emit(int pCount) { }
	}
}
