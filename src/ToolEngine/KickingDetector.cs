/*
 * Relays every 2D trigger entry on this collider to the registered listeners and passes them the
 * entered object; listeners can be added but never removed.
 */
using UnityEngine;

namespace ToolEngine
{
    public class KickingDetector : MonoBehaviour
    {
        public delegate void OnKickedDelegate(GameObject someobject);
        private event OnKickedDelegate OnKicked;
        public void AddListener(OnKickedDelegate listener)
        {
            OnKicked += listener;
        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (OnKicked!=null)
            {
                OnKicked.Invoke(collision.gameObject);
            }
        }
    }
}
