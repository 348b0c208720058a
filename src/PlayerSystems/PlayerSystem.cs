/*
 * Serves as the common base type that PlayerSystemsEnvironment lists and looks systems up by.
 */
using UnityEngine;

namespace PlayerSystems
{
    public class PlayerSystem : MonoBehaviour
    {
        
    }
}
