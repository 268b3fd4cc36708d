/*
 * Pairs an animation-rig transform with its matching physics-rig transform.
 */
using UnityEngine;

public class AnimationNode
{
	public Transform animation;
	public Transform physics;

	public AnimationNode(Transform pAnimation, Transform pPhysics)
	{
		animation = pAnimation;
		physics = pPhysics;
	}
}
