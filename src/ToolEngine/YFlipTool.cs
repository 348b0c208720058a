/*
 * Sets the sprite's vertical flip from the tool's world z rotation: flipY is on while the angle
 * lies in the half turn that starts at angleFlip. The Test button applies the same rule on demand.
 */
using UnityEngine;

namespace ToolEngine
{
    [AddComponentMenu("Tools/Y flipping tool")]
    public class YFlipTool : MonoBehaviour
    {
        [SerializeField, Range(0f, 360f)] private float angleFlip;
        [SerializeField] private Transform toolTransform;
        [SerializeField] private SpriteRenderer toolRenderer;
        [SerializeField] private bool inversedFlipping;
        void Update()
        {
            if (!inversedFlipping)
            {
                // eulerAngles.z runs from 0 to 360; with angleFlip 90, angles from 90 up to but
                // not including 270 flip and the rest do not. Above 180 the upper bound passes
                // 360, so the flipped range goes on from 0 up to angleFlip - 180.
                toolRenderer.flipY = ((toolTransform.rotation.eulerAngles.z >= angleFlip) && (toolTransform.rotation.eulerAngles.z < angleFlip + 180f)) || (toolTransform.rotation.eulerAngles.z < angleFlip - 180f);
            }
            else
            {
                // The exact negation of the rule above, so the opposite half turn is flipped.
                toolRenderer.flipY = (!(toolTransform.rotation.eulerAngles.z >= angleFlip) || !(toolTransform.rotation.eulerAngles.z < angleFlip + 180f)) && !(toolTransform.rotation.eulerAngles.z < angleFlip - 180f);
            }
        }

        [CuriousAttributes.Button("Test flipping")]
        private void Test()
        {
            if (!inversedFlipping)
            {
                toolRenderer.flipY = ((toolTransform.rotation.eulerAngles.z >= angleFlip) && (toolTransform.rotation.eulerAngles.z < angleFlip + 180f)) || (toolTransform.rotation.eulerAngles.z < angleFlip - 180f);
            }
            else
            {
                toolRenderer.flipY = (!(toolTransform.rotation.eulerAngles.z >= angleFlip) || !(toolTransform.rotation.eulerAngles.z < angleFlip + 180f)) && !(toolTransform.rotation.eulerAngles.z < angleFlip - 180f);
            }
        }
    }
}
