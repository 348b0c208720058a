/*
 * Inspector-serialised menu data for MenuController: a page's name, the GameObject to show or
 * hide, and transitions keyed by target page name.
 */
using System;
using UnityEngine;

namespace MenuEngine
{
    [Serializable]
    public class Page
    {
        public string Name;
        public GameObject PageObject;
        public Transition[] transitions;

        /// <summary>
        /// Multi-line summary giving the name plus either the transition count or "No transitions".
        /// </summary>
        public override string ToString()
        {
            if (transitions != null && transitions.Length > 0)
            {
                return $"Page: \nName: {Name} " +
                    $"\nTrasitions amount: {transitions.Length}";
            }
            return $"Page: \nName: {Name} \nNo transitions";
        }
    }

    [Serializable]
    public class Transition
    {
        /// <summary>
        /// Name of the target page, matched against SetPage's argument by CompareStrings.
        /// </summary>
        public string transition;
        public enum TransitionTypeEnum
        {
            /// <summary>
            /// None makes SetPage hide the current page itself; any other value uses
            /// transitionAnimation.
            /// </summary>
            None,
            ScreenSliding,
        }
        public TransitionTypeEnum TransitionType;
        public MenuEngine.TransitionAnimations.TransitionAnimation transitionAnimation;
    }
}
