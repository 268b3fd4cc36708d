/*
 * Plays the character's sound and particle effects for footsteps, landings, water jumps, coin
 * rewards and the end of the intro jump, and fires the registered "Jump_Intro_Finished" event.
 * Awake finds the owning Character, and Start publishes this instance through PlayGlobal,
 * registers the event and caches the Animator. JumpLandFX and JumpIntroFinished rely on Start
 * having run first.
 */
using UnityEngine;

public class CharacterAnimationHelper : MonoBehaviour {

    public Character character;

    //####### MUST SAVE!! ########

    private EventObject jumpIntroFinished;

    //################# FOOTSTEP MULTI-SET #################

    public ParticleSystem footstepFX;

    //################# INTRO ANIMATION #################

    public ParticleSystem jumpLandFX;

    //################# COIN FX ################

    public ParticleSystem coinRewardFX;

    //################# ANIMATOR #################

    private Animator animator;

    private void Awake() {
        // Searches this object and then its parents, so JumpOutOfWater can read the character
        // type.
        character = GetComponentInParent<Character>();
    }

    private void Start() {
        PlayGlobal.characterAnimHelper = this;
        Events_Set();

        animator = GetComponent<Animator>();
    }

    void FootstepFX() {
        footstepFX.Play();
        GlobalReference.audio.PlayClip("CHARACTER RUN ONE", "SFX");
    }

    void FootstepFXTwo() {
        footstepFX.Play();
        GlobalReference.audio.PlayClip("CHARACTER RUN TWO", "SFX");
    }

    void JumpLandFX() {

        // Layer 0 in the jump state means a normal landing with particles; any other state, such
        // as a fall, only plays the splash sound.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Lumberjack_jump")) {
            GlobalReference.audio.PlayClip("CHARACTER LAND", "SFX");
            jumpLandFX.Play();
        }
        else {
            GlobalReference.audio.PlayClip("CHARACTER FALL SPLASH", "SFX");
        }

        // Runs separately from the branch above: if the background's layer 1 is idling in water,
        // the background is told to splash.
        if (PlayGlobal.level.backgroundLoader.GetCurrentAnimatorStateInfo(1).IsName("WaterIdle")) {
            PlayGlobal.level.backgroundLoader.SetTrigger("Splash");
        }
    }

    void JumpOutOfWater() {
        // Only Jane has her own clip; Beaver and Sasquatch reuse Jack's, and any other type plays
        // nothing.
        if (character.type == CharacterManager.Type.Jack) {
            GlobalReference.audio.PlayClip("CHARACTER JACK JUMP WATER", "SFX");
        }
        else if (character.type == CharacterManager.Type.Jane) {
            GlobalReference.audio.PlayClip("CHARACTER JANE JUMP WATER", "SFX");
        }
        else if (character.type == CharacterManager.Type.Beaver) {
            GlobalReference.audio.PlayClip("CHARACTER JACK JUMP WATER", "SFX");
        }
        else if (character.type == CharacterManager.Type.Sasquatch) {
            GlobalReference.audio.PlayClip("CHARACTER JACK JUMP WATER", "SFX");
        }
    }

    void ResetCharacter() {
        
    }

    public void PlayCoinParticleFX() {
        coinRewardFX.Play();
    }

    //################# INTRO ANIMATION FUNCTIONS #################

    public void JumpIntroFinished() {

        //play sound FX

        GlobalReference.audio.PlayClip("CHARACTER LAND LOG", "SFX");

        //call event action to trigger element getting put in view

        jumpIntroFinished.Call();
    }

    //#############################################################

    private void EndPlaySessionRecording() {
        
    }

    //####### MUST SAVE!! ##############

    private void Events_Set() {

        // Must run before JumpIntroFinished, because its Call needs this field to be assigned.
        jumpIntroFinished = EventManager.RegisterEvent("Jump_Intro_Finished");

    }

}
