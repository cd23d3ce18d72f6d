/*
 * Drives Animator bool parameters by name and fires unityEvent 0.1 s after the length
 * GetAnimatorLength reports for that name. PlayShut pulses the bool, Play leaves it set, Shut
 * clears it, and OnEnable clears the last one used.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RenvaDex.Game
{
    public class AnimatorEx:MonoBehaviour
    {
        private Animator _animator;
        public string animName;
        public UnityEvent unityEvent;
        public void Awake()
        {
            _animator=GetComponent<Animator>();
        }

        public void PlayShut(string anim)
        {
            animName=anim;
            if (_animator)
            {
                _animator.SetBool(anim,true);
              
            }
            // The bool is cleared after 0.05 s, or sooner when the reported length is shorter: a
            // length of 0.02 gives a 0.02 s pulse.
            GameUtility.SetDelay(this,Mathf.Clamp(0.05f,0,_animator.GetAnimatorLength(animName)),()=>
            {
                _animator.SetBool(anim,false);
            });
            
            GameUtility.SetDelay(this,_animator.GetAnimatorLength(animName)+0.1f,()=>
            {
                unityEvent?.Invoke();
            });
        }

        public void Play(string anim)
        {
            if (_animator)
            {
                animName=anim;
                _animator.SetBool(anim,true);
                GameUtility.SetDelay(this,_animator.GetAnimatorLength(animName)+0.1f,()=>
                {
                    unityEvent?.Invoke();
                });
            }
        }

        public void Shut(string anim)
        {
            if (_animator)
            {
                animName=anim;
                _animator.SetBool(anim,false);
            }
        }

        public void OnEnable()
        {
            // Clears the last parameter used so a re-enabled object does not stay in that state.
            if (!string.IsNullOrEmpty(animName))
            {
                Shut(animName);
            }
        }
    }
}
