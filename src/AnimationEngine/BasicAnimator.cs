/*
 * Plays sprite-frame animations on a SpriteRenderer from two clip lists, one for the X axis and
 * one for the Y axis, each indexed by clip ID in OnEnable. A Play call stores the clip, stops any
 * running coroutine and clears wasAnim, and the next Update starts Animating. Animating shows each
 * sprite for deltaFramesCount frames, and a looping clip clears wasAnim again so Update restarts
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationEngine
{
    [System.Serializable]
    public class AnimationClip
    {
        public string clipName;
        public int ID;
        public bool loop;
        public bool flipX;
        [Min(1)] public int deltaFramesCount = 1;
        public Sprite[] sprites;
    }

    [AddComponentMenu("2D Animation/Basic Animator")]
    public class BasicAnimator : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer spriteRenderer;

        [SerializeField] private List<AnimationClip> XAxisclips = new List<AnimationClip>();
        [SerializeField] private List<AnimationClip> YAxisclips = new List<AnimationClip>();
        private Dictionary<int, AnimationClip> XclipsData = new Dictionary<int, AnimationClip>();
        private Dictionary<int, AnimationClip> YclipsData = new Dictionary<int, AnimationClip>();
        private AnimationClip currentClip = null;
        /// <summary>
        /// Starts true, and OnEnable and Start clear it; it stays true while a clip runs and after
        /// a non-looping clip ends, until the object is enabled again.
        /// </summary>
        private bool wasAnim = true;


        private void OnEnable()
        {
            for (int a = 0; a < XAxisclips.Count; a++)
            {
                // A later clip with the same ID overwrites an earlier one.
                XclipsData[XAxisclips[a].ID] = XAxisclips[a];
            }
            for (int a = 0; a < YAxisclips.Count; a++)
            {
                YclipsData[YAxisclips[a].ID] = YAxisclips[a];
            }
            // Disabling stopped the running coroutine, so the next Update starts the current clip
            // again.
            wasAnim = false;
        }

        private void Start()
        {
            wasAnim = false;
        }

        private void Update()
        {
            if (!wasAnim && currentClip != null)
            {
                wasAnim = true;
                StartCoroutine(Animating());
            }
        }

        public void PlayOnXAxis(int clipID)
        {
            // An ID missing from the table throws KeyNotFoundException.
            SetupNewAnimation(XclipsData[clipID]);
        }

        public void PlayOnYAxis(int clipID)
        {
            SetupNewAnimation(YclipsData[clipID]);
        }




        /// <summary>
        /// Replaying the current clip restarts it from its first sprite.
        /// </summary>
        private void SetupNewAnimation(AnimationClip clip)
        {
            currentClip = clip;
            // Stopping first keeps two Animating coroutines from setting the sprite at once.
            StopAllCoroutines();
            wasAnim = false;
        }

        private IEnumerator Animating()
        {
            spriteRenderer.flipX = currentClip.flipX;
            for (int i = 0; i < currentClip.sprites.Length; i++)
            {
                spriteRenderer.sprite = currentClip.sprites[i];
                // With 4 sprites and deltaFramesCount 3, one pass of the clip lasts 12 frames.
                for (int f = 0; f < currentClip.deltaFramesCount; f++)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            if (currentClip.loop)
            {
                // The restart happens through Update on a later frame, not inside this coroutine.
                wasAnim = false;
            }
        }
    }

}
