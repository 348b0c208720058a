/*
 * Holds a transform reference and a non-negative offset, and defines no behaviour.
 */
using UnityEngine;

namespace World.Generation 
{
    public class AntiLakeSpawnMoving : MonoBehaviour
    {
        [SerializeField] private Transform mytransform;
        [SerializeField][Min(0f)] private float offset = 1f;
    }
}
