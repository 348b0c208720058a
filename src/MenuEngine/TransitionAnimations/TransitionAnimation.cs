/*
 * Base for menu transition effects; MenuController calls it with the outgoing and incoming pages.
 */
using UnityEngine;

namespace MenuEngine.TransitionAnimations
{
    public abstract class TransitionAnimation : MonoBehaviour
    {
        [SerializeField, Min(0)]
        protected float Duration;

        public abstract void Animate(Page currentPage, Page nextPage);
    }
}
