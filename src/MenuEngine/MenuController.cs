/*
 * Shows one menu page at a time out of a list set in the inspector. Start activates the page whose
 * name matches StartPageName and hides the rest. SetPage switches to a named page, either hiding
 * the current page itself or handing both pages to the TransitionAnimation named in the current
 * page's transitions. Page names are matched loosely by CompareStrings.
 */
using System;
using UnityEngine;

namespace MenuEngine
{
    public class MenuController : MonoBehaviour
    {
        [SerializeField]
        private Page[] pages;
        [SerializeField]
        private string StartPageName;
        private Page currentPage;

        /// <summary>
        /// Before Start has picked a page, this reports StartPageName.
        /// </summary>
        public string CurrentPage
        {
            get
            {
                if (currentPage != null)
                {
                    return currentPage.Name;
                }
                return StartPageName;
            }
        }

        void Start()
        {

            // pages must not be empty, and pages[0] is the fallback. If no name matches, the loop
            // hides pages[0] along with the rest, and the final line shows it again. If several
            // names match, the last one wins.
            currentPage = pages[0];
            for (int i = 0; i < pages.Length; i++)
            {
                if (CompareStrings(pages[i].Name , StartPageName))
                {
                    currentPage = pages[i];
                }
                else
                {
                    pages[i].PageObject.SetActive(false);
                }
            }
            currentPage.PageObject.SetActive(true);
        }

        public void SetPage(string pageName)
        {
            for (int i = 0; i < pages.Length; i++)
            {
                if (CompareStrings(pages[i].Name , pageName))
                {
                    bool animated = false;

                    // Only a transition entry naming the target changes how the old page is
                    // handled. Without one, the old page's active state is left untouched.
                    if (currentPage.transitions != null && currentPage.transitions.Length > 0)
                    {
                        for (int j = 0; j < currentPage.transitions.Length; j++)
                        {
                            if (CompareStrings(currentPage.transitions[j].transition , pageName))
                            {
                                if (currentPage.transitions[j].TransitionType == Transition.TransitionTypeEnum.None)
                                {
                                    currentPage.PageObject.SetActive(false);
                                }
                                else
                                {
                                    // The animation receives both pages and is left to show the
                                    // next one, so the activation below is skipped.
                                    currentPage.transitions[j].transitionAnimation.Animate(currentPage, pages[i]);
                                    animated = true;
                                }

                                break;
                            }
                        }
                    }

                    currentPage = pages[i];
                    if (!animated)
                    {
                        currentPage.PageObject.SetActive(true);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Lower-cases both strings and strips spaces before comparing, so "Main Menu" and
        /// "mainmenu" match. Neither argument may be null.
        /// </summary>
        private bool CompareStrings(string string1 ,string string2)
        {
            return string1.ToLowerInvariant().Replace(" " , "").Equals(string2.ToLowerInvariant().Replace(" ", ""),
                System.StringComparison.CurrentCultureIgnoreCase);
        }

        public void Quit()
        {
            Application.Quit();
        }
    }  
}
