/*
 * Blends a rig between an animated pose and a physics-driven pose. Awake pairs transforms from the
 * animation and physics hierarchies into nodes by name. It then matches each node to a same-named
 * rig transform that lies outside both hierarchies. On every Update, Process sets each matched rig
 * bone's local scale, rotation and position to a mix of its pair, weighted by lerp.
 * PhysxRigToAnimation can copy the animated pose onto the physics bones.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAnimationManager : MonoBehaviour {
    
    public Transform animationRoot;
    public Transform physicsRoot;

    Transform[] physicalTransforms;
    Transform[] animationTransforms;
    Transform[] rigTransforms;

    Vector3[] scales;
    Vector3[] posititons;
    Quaternion[] rotations;

    List<AnimationNode> nodes = new List<AnimationNode>();

    /// <summary>
    /// 0 shows the animated pose and 1 the physics pose; for example, 0.25 between positions
    /// (0,0,0) and (4,0,0) gives (1,0,0).
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float lerp;

    float blendTimer;

    void Awake()
    {
        physicalTransforms = physicsRoot.GetComponentsInChildren<Transform>(true);
        animationTransforms = animationRoot.GetComponentsInChildren<Transform>(true);
        rigTransforms = GetComponentsInChildren<Transform>(true);

        scales = new Vector3[rigTransforms.Length];
        posititons = new Vector3[rigTransforms.Length];
        rotations = new Quaternion[rigTransforms.Length];

        for (int i = 0; i < physicalTransforms.Length; i++)
        {
            scales[i] = rigTransforms[i].transform.localScale;
            posititons[i] = rigTransforms[i].transform.localPosition;
            rotations[i] = rigTransforms[i].transform.localRotation;
        }

        ParseNodes(animationRoot, physicsRoot);
        // Rebuilds rigTransforms so that index i lines up with nodes[i]; a node whose name has no
        // rig match outside the two hierarchies gets null.
        rigTransforms = nodes.ConvertAll(oNode => System.Array.Find(rigTransforms, oFind => oFind.name == oNode.animation.name && System.Array.IndexOf(animationTransforms, oFind) < 0 && System.Array.IndexOf(physicalTransforms, oFind) < 0)).ToArray();
    }

    void Update() {
        Process();
    }

    void ParseNodes(Transform pAnimation, Transform pPhysics)
    {
        AnimationNode node;

        node = new AnimationNode(pAnimation, pPhysics);
        nodes.Add(node);

        // GetComponentsInChildren includes the given transform itself and every descendant at any
        // depth, inactive ones too.
        List<Transform> animationChildren = new List<Transform>(pAnimation.GetComponentsInChildren<Transform>(true));
        List<Transform> physicsChildren = new List<Transform>(pPhysics.GetComponentsInChildren<Transform>(true));

        for (int i = 0; i < animationChildren.Count; i++)
        {
            // The first physics transform with the same name wins; animation transforms without a
            // match get no node.
            Transform physicsChild = physicsChildren.Find(oFind => oFind.name == animationChildren[i].name);
            if (physicsChild != null)
            {
                node = new AnimationNode(animationChildren[i], physicsChild);
                nodes.Add(node);
            }
        }
    }

    public void PhysxRigToAnimation()
    {
        for (int i = 0; i < nodes.Count; i++)
        {            
            nodes[i].physics.localPosition = nodes[i].animation.localPosition;
            nodes[i].physics.localRotation = nodes[i].animation.localRotation;
            nodes[i].physics.localScale = nodes[i].animation.localScale;
        }
    }

    public void Process()
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            // Skips nodes that were left unmatched in Awake.
            if (rigTransforms[i] == null) continue;
            rigTransforms[i].localScale = Vector3.Lerp(nodes[i].animation.localScale, nodes[i].physics.localScale, lerp);
            rigTransforms[i].localRotation = Quaternion.Slerp(nodes[i].animation.localRotation, nodes[i].physics.localRotation, lerp);
            rigTransforms[i].localPosition = Vector3.Lerp(nodes[i].animation.localPosition, nodes[i].physics.localPosition, lerp);
        }
    }
}
