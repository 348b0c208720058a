/*
 * Tests line of sight from visionPoint to a target. It casts one 2D ray exactly as long as the
 * distance to the target, against the Default, player and "detectable enemy" layers, and walks the
 * hits in the order returned. A trigger collider blocks nothing unless it is the target. The first
 * solid collider that is neither the target nor the exception object ends the test with false.
 */
using UnityEngine;

namespace World.Mobs
{
    [AddComponentMenu("World/Mobs/Vision")]
    public class MobVision : MonoBehaviour
    {
        [SerializeField] private Transform visionPoint;
        [SerializeField] private GameObject exception;

        public bool IsVisible(Transform someObject)
        {
            // The Vector3 difference is converted to Vector2, dropping z; its magnitude limits the
            // ray, so objects beyond the target are never hit.
            Vector2 target = someObject.position - visionPoint.position;
            RaycastHit2D[] hit = Physics2D.RaycastAll(visionPoint.position, target, target.magnitude, LayerMask.GetMask("Default", "player", "detectable enemy"));
            
            for(int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider.isTrigger)
                {
                    // Matching is by the collider's own GameObject, so a collider on a child of
                    // the target does not count as the target.
                    if (hit[i].collider.gameObject == someObject.gameObject)
                    {
                        return true;
                    }
                }
                else
                {
                    if(hit[i].collider.gameObject == someObject.gameObject)
                    {
                        return true;
                    }
                    else if(hit[i].collider.gameObject != exception)
                    {
                        return false;
                    }
                    //we won`t continue if barrier exists
                }
            }

            // Also reached when the target has no collider on the three cast layers, so such a
            // target is never visible.
            return false;
        }
    }
}
