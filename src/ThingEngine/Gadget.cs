/*
 * Empty base that groups gadget properties under slot-movement-dependent behavior.
 */
using UnityEngine;

namespace ThingEngine
{
    public abstract class Gadget : SloteMovementDependProperty
    {
        
    }
}
