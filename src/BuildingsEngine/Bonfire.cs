/*
 * Keeps a fire's light, animation and sound in step with the fuel level of the linked craft line
 * handler. Start sets the first state from whether currentFuel is above zero. Update then polls
 * the fuel each frame and switches things on or off only when that state flips, so the audio is
 * not restarted every frame.
 */
using UnityEngine;
using Lightning;
using Crafting;

namespace BuildingsEngine
{
    [AddComponentMenu("Buildings/Bonfire")]
    public class Bonfire : MonoBehaviour
    {
        [SerializeField] private Animator myanimator;
        [SerializeField] private AudioSource audioSource;
        [SerializeField] LightSourceHandler lightHandler;
        [SerializeField] CraftLinesHandler handler;

        /// <summary>
        /// The last on/off state that was applied. Update compares the fuel against it so the
        /// light, animator and audio are touched only on a change.
        /// </summary>
        bool isLightning;

        void Start()
        {
            isLightning = handler.currentFuel > 0;



            if (isLightning)
            {
                lightHandler.TurnOn();

                // The animator's "state" integer is 1 for burning and 0 for out, both here and in
                // Update.
                myanimator.SetInteger("state", 1);
                audioSource.Play();
            }
            else
            {
                lightHandler.TurnOff();

                myanimator.SetInteger("state", 0);
                audioSource.Stop();
            }
        }

        void Update()
        {
            if (handler.currentFuel > 0)
            {
                if (!isLightning)
                {
                    isLightning = true;
                    lightHandler.TurnOn();

                    myanimator.SetInteger("state", 1);
                    audioSource.Play();
                }
            }
            else if (isLightning)
            {
                isLightning = false;
                lightHandler.TurnOff();

                myanimator.SetInteger("state", 0);
                audioSource.Stop();
            }
        }
    }
}
