/*
 * Plays footstep and landing particles based on the character's Animator state, like
 * CharacterAnimationHelper's effects but without sound. The Animator is cached in Start, so
 * JumpLandFX needs Start to have run first.
 */
using UnityEngine;

public class CharacterFX : MonoBehaviour {
    
    //################# FOOTSTEP MULTI-SET #################

    public ParticleSystem footstepFX;

    //################# INTRO ANIMATION #################

    public ParticleSystem jumpLandFX;

    //################# ANIMATOR #################

    private Animator anim;

    private void Start() {
        anim = GetComponent<Animator>();
    }

    void FootstepFX() {
        footstepFX.Play();
    }

    void JumpLandFX() {

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Lumberjack_jump")) {
            jumpLandFX.Play();
        }

        // Runs whether or not the character landed from a jump.
        if (PlayGlobal.level.backgroundLoader.GetCurrentAnimatorStateInfo(1).IsName("WaterIdle")) {
            PlayGlobal.level.backgroundLoader.SetTrigger("Splash");
        }
    }

}
