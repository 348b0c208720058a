/*
 * Swaps a door between its closed and opened sprites as an object tagged "Player" enters or leaves
 * its trigger, playing the matching clip on one shared AudioSource. PlaySound stops whatever is
 * playing before switching the clip, so a quick exit cuts off the opening sound.
 */
using UnityEngine;

namespace BuildingsEngine
{
    [AddComponentMenu("Buildings/Door")]
    public class Door : MonoBehaviour
    {
        [SerializeField] SpriteRenderer doorRenderer;
        [SerializeField] Sprite openedDoor;
        [SerializeField] Sprite closedDoor;

        [SerializeField] AudioSource audioSource;
        [SerializeField] AudioClip openingDoorSound;
        [SerializeField] AudioClip closingDoorSound;

        void Start()
        {
            // The door always starts closed, whatever sprite is set in the scene.
            doorRenderer.sprite = closedDoor;
        }

       

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.gameObject.tag == "Player")
            {
                doorRenderer.sprite = openedDoor;

                PlaySound(openingDoorSound);
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "Player")
            {
                doorRenderer.sprite = closedDoor;

                PlaySound(closingDoorSound);
            }
        }

        void PlaySound(AudioClip clip)
        {
            audioSource.Stop();
            audioSource.clip = clip;

            audioSource.Play();
        }
    }
}
