/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace World.Generation.MobSpawners
{
    public class MobSpawner : MonoBehaviour
    {
    }
}
