/*
 * Keeps a static reference to the most recently enabled PlayerInput component, which Get returns
 * to callers; Start and Update do nothing.
 */
using GameGUI;
using SaveLoadEngine;
using UnityEngine;

namespace PlayerInput
{
    public class PlayerInput : MonoBehaviour
    {
        private static PlayerInput instance;

        public static PlayerInput Get()
        {
            return instance;
        }

        private void OnEnable()
        {
            instance = this;
        }

        private void Start()
        {
        }


        private void Update()
        {
        }
    }
}
