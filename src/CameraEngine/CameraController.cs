/*
 * Makes a camera follow a target each frame at the camera's own z, offset vertically by YDelta and
 * horizontally by XDelta, where XDelta comes from a shake effect. While shaking, XDelta flips sign
 * every fourth frame, which gives a left-right jitter of strength times frame time. StopShacking
 * resets the horizontal offset to zero.
 */
using UnityEngine;

namespace CameraEngine
{
    public class CameraController : MonoBehaviour
    {
        [SerializeField] private Transform mytransform;
        [SerializeField] private Transform mytarget;

        [SerializeField] private float YDelta;
        private float XDelta;

        bool isShacking;
        float shackingStrength;
        bool isRightShacking;

        // Use this for initialization
        void Start()
        {

        }

        int skipFrameCount;

        // Update is called once per frame
        void Update()
        {
            if (mytarget != null)
            {
                mytransform.position = new Vector3(mytarget.position.x, mytarget.position.y, mytransform.position.z);
                // Translate works in the camera's local space, so a rotated camera is offset along
                // its own axes.
                mytransform.Translate(new Vector2(XDelta, YDelta));

                if (isShacking)
                {
                    if (skipFrameCount > 0)
                    {
                        skipFrameCount--;
                    }
                    else
                    {
                        if (isRightShacking)
                        {
                            // For example, strength 10 at 60 fps gives XDelta of about 0.167, and
                            // the next flip gives about -0.167.
                            XDelta = shackingStrength * Time.deltaTime;
                            isRightShacking = false;
                        }
                        else
                        {
                            XDelta = -shackingStrength * Time.deltaTime;
                            isRightShacking = true;
                        }

                        skipFrameCount = 3;
                    }
                }
            }
        }

        public void StartShacking(float strength)
        {
            shackingStrength = strength;

            isShacking = true;
        }

        public void StopShacking()
        {
            isShacking = false;
            XDelta = 0;
        }
    }
}
