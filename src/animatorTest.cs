/*
 * Forwards AnimationResetCall to the PlayerController on the parent object, found in Start, which
 * sets the Animator's State integer.
 */
using UnityEngine;


public class animatorTest : MonoBehaviour
    {
        private PlayerController sPlayerController;
        void Start()
        {
             sPlayerController = transform.parent.GetComponent<PlayerController>();
        }

        public void AnimationResetCall(int state)
        {
            sPlayerController.AnimationResetCall(state);
        }


    }
