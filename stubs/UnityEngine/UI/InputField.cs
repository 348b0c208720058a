// Stand-in for the Unity engine: a UI text field. Setting text raises onValueChanged when the
// text changes; the host types into it and ends the edit (onEndEdit).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private bool m_ReadOnly;

        // Serialized: a clone keeps the persistent calls (run-time listeners are not copied).
        [SerializeField] private UnityEvent<string> m_OnEndEdit = new UnityEvent<string>();
        [SerializeField] private UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();

        public string text
        {
            get => m_Text;
            set
            {
                string v = value ?? "";
                if (v == m_Text) return;
                m_Text = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public bool readOnly
        {
            get => m_ReadOnly;
            set => m_ReadOnly = value;
        }

        public UnityEvent<string> onEndEdit
        {
            get => m_OnEndEdit;
            set => m_OnEndEdit = value;
        }

        public UnityEvent<string> onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }
    }
}
