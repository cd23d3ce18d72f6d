/*
 * Checks the timing of AnimatorEx and UnityArmatureComponentEx against EngineLoop's simulated
 * clock. The animator is built inside EngineLoop.Build, so the components set themselves up with
 * the controller already assigned. The clip lengths given there, Bloom 2 s and Open 0.5 s, are
 * what the event timings below are measured against.
 */
using DragonBones;
using RenvaDex.Game;
using UnityEngine;
using Xunit;

public class AnimationTests : EngineTest
{
    private static AnimatorEx BuildAnimator()
    {
        AnimatorEx ex = null;
        EngineLoop.Build(() =>
        {
            var go = new GameObject("_ARflowerCenter");
            go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(
                new AnimationClip { name = "Bloom", length = 2f }, new AnimationClip { name = "Open", length = 0.5f });
            ex = go.AddComponent<AnimatorEx>();
        });
        return ex;
    }

    [Fact]
    public void PlaySetsTheBoolAndRaisesTheEventOnceTheClipHasRun()
    {
        AnimatorEx ex = BuildAnimator();
        Animator animator = ex.GetComponent<Animator>();
        int raised = 0;
        ex.unityEvent.AddListener(() => raised++);

        // Play sets the bool named after the clip at once.
        ex.Play("Bloom");
        Assert.True(animator.GetBool("Bloom"));
        // No event has been raised after exactly the 2-second clip length, but one has by 2.15 s,
        // so the event comes shortly after the clip ends.
        EngineLoop.Run(2f);
        Assert.Equal(0, raised);
        EngineLoop.Run(0.15f);
        Assert.Equal(1, raised);
    }

    [Fact]
    public void PlayShutClearsTheBoolSoonAndTimesTheEventWithItsOwnClip()
    {
        AnimatorEx ex = BuildAnimator();
        Animator animator = ex.GetComponent<Animator>();
        int raised = 0;
        ex.unityEvent.AddListener(() => raised++);

        // PlayShut sets the bool after a frame and clears it within 0.3 s. The event still waits
        // for the 0.5-second Open clip: none by 0.32 s, one by 0.67 s.
        ex.PlayShut("Open");
        EngineLoop.Step(0.02f);
        Assert.True(animator.GetBool("Open"));
        EngineLoop.Run(0.3f);
        Assert.False(animator.GetBool("Open"));
        Assert.Equal(0, raised);
        EngineLoop.Run(0.35f);
        Assert.Equal(1, raised);
    }

    [Fact]
    public void ArmaturePlaysOnEnableAndReportsItsEnds()
    {
        // Each armature plays an "idle" animation of 0.5 s on enable. playTimes 2 plays it twice
        // and 0 loops it.
        UnityArmatureComponentEx Armature(string name, int playTimes)
        {
            var go = new GameObject(name);
            UnityArmatureComponent armature = go.AddComponent<UnityArmatureComponent>();
            armature.animationName = "idle";
            armature.SetAnimationLength("idle", 0.5f);
            UnityArmatureComponentEx ex = go.AddComponent<UnityArmatureComponentEx>();
            ex.PlayOnAwake_playTimes = playTimes;
            return ex;
        }
        UnityArmatureComponentEx twice = null, looped = null;
        EngineLoop.Build(() =>
        {
            twice = Armature("Twice", 2);
            looped = Armature("Looped", 0);
            looped.IsOnDisable = true;
        });
        int ends = 0, loops = 0;
        twice.Playback_endEvnet.AddListener(() => ends++);
        twice.LoopPlayback_endEvnet.AddListener(() => ends += 100);
        looped.LoopPlayback_endEvnet.AddListener(() => loops++);

        // At 0.9 s the looped armature has finished one 0.5-second cycle and the twice armature
        // has not yet played both. By 1.2 s it has raised Playback_endEvnet once; its loop event
        // would add 100, so ends staying at 1 shows that event never fired. The looped armature
        // has completed two cycles by then.
        EngineLoop.Run(0.9f);
        Assert.Equal(0, ends);
        Assert.Equal(1, loops);
        EngineLoop.Run(0.3f);
        Assert.Equal(1, ends);
        Assert.Equal(2, loops);

        // With IsOnDisable set, deactivating the object stops the animation and rewinds it to time
        // zero.
        looped.gameObject.SetActive(false);
        DragonBones.Animation animation = looped.GetComponent<UnityArmatureComponent>().animation;
        Assert.False(animation.isPlaying);
        Assert.Equal(0f, animation.lastAnimationState.currentTime);
    }
}
