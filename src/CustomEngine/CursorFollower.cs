/*
 * Each frame turns this object about the z axis so that its local up axis points from the cursor
 * through followerTransform, plus a fixed offset in degrees.
 */
using UnityEngine;

namespace CustomEngine
{
    [AddComponentMenu("CustomEngine/Cursor follower")]
    public class CursorFollower : MonoBehaviour
    {
        [SerializeField] Transform followerTransform;
        [SerializeField] float deltaAngleOffset;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Points away from the cursor; with the cursor straight below the follower the
            // direction is (0,1), atan2 gives 90 degrees and the z rotation becomes the offset
            // alone.
            Vector2 direction = (Vector2)followerTransform.position - (Vector2)mousePos;
            float radAngle = Mathf.Atan2(direction.y, direction.x);
            float degAngle = radAngle * Mathf.Rad2Deg;
            Quaternion qAngle = Quaternion.Euler(new Vector3(0, 0, degAngle - 90f + deltaAngleOffset));
            this.gameObject.transform.rotation = qAngle;

        }
    }

}
