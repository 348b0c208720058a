/*
 * A single roof sprite whose alpha SetVisibility can lower or restore. A tile flagged
 * invisibleTile is made fully transparent on Start and ignores SetVisibility afterwards. Its
 * trigger handlers check for the player but do nothing.
 */
using UnityEngine;

namespace BuildingsEngine
{
    [AddComponentMenu("Buildings/Roof tile")]
    public class RoofTile : MonoBehaviour
    {
        [Range(0.0f, 1.0f), SerializeField] float visibility = .1f;

        [SerializeField] SpriteRenderer spriteRenderer;
        [SerializeField] bool invisibleTile;
        
        private void Start()
        {
            // The colour is stored before any alpha change, so SetVisibility(true) returns to the
            // authored colour rather than a transparent one.
            defaultColor = spriteRenderer.color;

            if(invisibleTile)
            {
                spriteRenderer.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, 0);
            }
        }

        Color defaultColor;
        public void SetVisibility(bool isVisible)
        {
            if (!invisibleTile)
            {
                if (isVisible)
                {
                    spriteRenderer.color = defaultColor;
                }
                else
                {
                    // Keeps the RGB and uses visibility (0 to 1) as the alpha.
                    spriteRenderer.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, visibility);
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "Player")
            {
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "Player")
            {
            }
        }
    }
}
