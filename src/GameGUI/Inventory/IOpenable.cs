/*
 * An interactable that also exposes the MonoBehaviour script behind it.
 */
using UnityEngine;
using PlayerSystems;

namespace GameGUI.Inventory
{
    public interface IOpenable : IInteractable
    {
        MonoBehaviour OpenableScript { get; }
    }
}
