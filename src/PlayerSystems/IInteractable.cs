/*
 * Contract for objects that show and hide interaction info for a given key and react while the
 * interaction key is held.
 */
using UnityEngine;
namespace PlayerSystems
{
    public interface IInteractable
    {
        void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystemsEnvironment  playerSystemsEnvironment);
        void HideInteractionInfo();
        void OnInteractionKeyHold();
    }
}
