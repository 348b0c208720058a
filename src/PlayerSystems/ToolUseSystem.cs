/*
 * Registers a player system type that has no members or behaviour.
 */
using UnityEngine;
using InventoryEngine;
using ThingEngine;
using World;

namespace PlayerSystems
{
    public class ToolUseSystem : PlayerSystem
    {

    }
}
