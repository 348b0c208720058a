/*
 * Fades a roof tilemap to a see-through alpha while a player is under it and restores its colour
 * when they leave. A counter of detections lets several trigger contacts or outside calls overlap.
 * The fade happens only on the first detection, and the colour comes back only when the count
 * falls to zero.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BuildingsEngine
{
    [AddComponentMenu("Buildings/Roof")]
    public class Roof : MonoBehaviour
    {
        [Range(0.0f,1.0f), SerializeField] float visibility = .1f;
        [SerializeField] Tilemap tilemap;

        int detectionTilesCount;

        private void Start()
        {
            // SetVisibilityToTiles restores this captured colour and keeps its RGB when fading, so
            // only the alpha changes.
            defaultColor = tilemap.color;
        }

        Color defaultColor;
        void SetVisibilityToTiles(bool isVisible)
        {
            if(isVisible)
            {
                tilemap.color = defaultColor;
            }
            else
            {
                tilemap.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, visibility);
            }
        }

        #region --->DETECTING PLAYERS AND HANDLING MATERIAL<---
        public void OnPlayerDetected()
        {
            detectionTilesCount++;
            if(detectionTilesCount == 1)
            {
                SetVisibilityToTiles(false);
            }
        }

        public void OnPlayerDisappeared()
        {
            detectionTilesCount--;
            // The count is clamped at zero, so an extra disappearance cannot push it negative and
            // hold back the next fade.
            if(detectionTilesCount <= 0)
            {
                detectionTilesCount = 0;
                SetVisibilityToTiles(true);
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.gameObject.tag == "Player")
            {
                OnPlayerDetected();
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "Player")
            {
                OnPlayerDisappeared();
            }
        }
        #endregion
    }
}
