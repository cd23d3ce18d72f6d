/*
 * Adds play-on-enable, stop-on-disable and completion events to a DragonBones
 * UnityArmatureComponent on the same GameObject. The component is fetched in Reset, Start,
 * OnEnable, Playback and Play whenever it is still null. The playback methods register DragonBones
 * COMPLETE or LOOP_COMPLETE listeners, which forward to the UnityEvents only while this object is
 * active in the hierarchy.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.Events;

namespace RenvaDex.Game
{
    public class UnityArmatureComponentEx:MonoBehaviour
    {
        private UnityArmatureComponent unityArmatureComponent;

        public bool PlayOnAwake=true;
        /// <summary>
        /// Play count passed to DragonBones on enable; a value of 0 is treated as looping and hooks
        /// LOOP_COMPLETE, and any other value hooks COMPLETE.
        /// </summary>
        public int PlayOnAwake_playTimes;

        public bool IsOnDisable;
        public UnityEvent LoopPlayback_endEvnet;
        public UnityEvent Playback_endEvnet;

        private void Reset()
        {
            unityArmatureComponent=GetComponent<UnityArmatureComponent>();
        }

        private void Start()
        {
            if (unityArmatureComponent==null)
            {
                unityArmatureComponent=GetComponent<UnityArmatureComponent>();
            }
        }

        public void OnEnable()
        {
            if (unityArmatureComponent==null)
            {
                unityArmatureComponent=GetComponent<UnityArmatureComponent>();
            }
            // On each enable, resets the armature animation and plays animationName from the
            // start; otherwise it resets the animation and stops every animation state.
            if (PlayOnAwake&&unityArmatureComponent.animation!=null)
            {
                unityArmatureComponent.animation.Reset();
                unityArmatureComponent.animation.Play(unityArmatureComponent.animationName,PlayOnAwake_playTimes);
                if (PlayOnAwake_playTimes==0)
                {
                    unityArmatureComponent.AddDBEventListener(DragonBones.EventObject.LOOP_COMPLETE,LoopPlayback_end);
                }
                else
                {
                    unityArmatureComponent.AddDBEventListener(EventObject.COMPLETE,Playback_end);
                }

            }
            else
            {
                if (unityArmatureComponent.animation!=null)
                {
                    unityArmatureComponent.animation.Reset();
                    unityArmatureComponent.animation.Stop(null);
                }
           
            }
            
        }

        private void OnDisable()
        {
            // With IsOnDisable set, starts animationName for a single play and then stops every
            // animation state.
            if (IsOnDisable&&unityArmatureComponent.animation!=null)
            {
                unityArmatureComponent.animation.Play(unityArmatureComponent.animationName,1);
                unityArmatureComponent.animation.Stop(null);
            }
        }

        /// <summary>
        /// 循环播放
        /// </summary>
        /// <param name="anim"></param>
        public void LoopPlayback(string anim)
        {
            // A play count of 0 loops the animation, and LOOP_COMPLETE then fires at the end of
            // each cycle.
            unityArmatureComponent.animation.Play(anim,0);
            unityArmatureComponent.AddDBEventListener(DragonBones.EventObject.LOOP_COMPLETE,LoopPlayback_end);
        }

        private void LoopPlayback_end(string type,DragonBones.EventObject eventObject)
        {
            // Events raised while the object is inactive are dropped, so listeners hear only
            // completions that happen while it is shown.
            if (gameObject.activeInHierarchy)
            {
                LoopPlayback_endEvnet?.Invoke();
            }
        }

        public void Playback(string anim)
        {
            if (unityArmatureComponent==null)
            {
                unityArmatureComponent=GetComponent<UnityArmatureComponent>();
            }
            // Plays anim once; COMPLETE fires when that single play ends.
            unityArmatureComponent.animation.Play(anim,1);
            unityArmatureComponent.AddDBEventListener(DragonBones.EventObject.COMPLETE,Playback_end);
        }

        public void Play()
        {
            if (unityArmatureComponent==null)
            {
                unityArmatureComponent=GetComponent<UnityArmatureComponent>();
            }
            unityArmatureComponent.animation.Play(unityArmatureComponent.animationName,1);
            unityArmatureComponent.AddDBEventListener(DragonBones.EventObject.COMPLETE,Playback_end);
        }
        
        public void Stop()
        {
            // Stop with null stops every animation state of the armature.
            unityArmatureComponent.animation.Stop(null);
        }

        private void Playback_end(string type, DragonBones.EventObject eventObject)
        {
            if (gameObject.activeInHierarchy)
            {
                Playback_endEvnet?.Invoke();
            }
        }
    }
}
