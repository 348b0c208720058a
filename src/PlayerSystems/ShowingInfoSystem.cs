/*
 * Shows a panel with the name and health of the object SimpleVision sees, when that object has an
 * IInformative and lies within showingInfoDistance. The target changes on the vision event. Each
 * frame the panel's visibility, texts and slider are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using CuriousAttributes;

namespace PlayerSystems
{
    public class ShowingInfoSystem : MonoBehaviour
    {
        [SerializeField] private SimpleVision vision;
        [SerializeField] private GameObject InfoPanel;
        [SerializeField] private Text objectName;
        [SerializeField] private Slider objectHealthSl;
        [SerializeField] private Text objectHealthT;

        [SerializeField, Min(0)] private float showingInfoDistance;

        private IInformative currentInformativeObject;
        // Start is called before the first frame update
        void Start()
        {
            InfoPanel.SetActive(false);
            vision.OnNewObjectDetectedEvent += OnNewObjectDetected;
        }

        // Update is called once per frame
        void Update()
        {
            InfoPanel.SetActive(currentInformativeObject != null && vision.Distance <= showingInfoDistance);
            UpdateInfo();
        }


        /// <summary>
        /// Rounds toward positive infinity for display. For example, 7.2 gives 8 and 7.0 gives 7,
        /// while -2.5 gives -2 because its remainder is negative and the cast truncates toward
        /// zero.
        /// </summary>
        private int ModifyValue(float value)
        {
            if (value % 1f > 0f)
                return ((int)value) + 1;
            else
                return (int)value;
        }





        private void OnNewObjectDetected(GameObject newobject)
        {
            if (newobject != null)
            {
                currentInformativeObject = newobject.GetComponent<IInformative>();
            }
            else
            {
                currentInformativeObject = null;
            }
        }

        private void UpdateInfo()
        {
            // Contents are refreshed even while distance keeps the panel hidden, so current values
            // show as soon as it appears.
            if(currentInformativeObject != null)
            {
                objectName.text = currentInformativeObject.Name;
                // Objects with MaxHealth of zero or less show only a name.
                objectHealthSl.gameObject.SetActive(currentInformativeObject.MaxHealth > 0f);
                objectHealthT.gameObject.SetActive(currentInformativeObject.MaxHealth > 0f);
                if (currentInformativeObject.MaxHealth > 0f)
                {
                    objectHealthSl.maxValue = ModifyValue(currentInformativeObject.MaxHealth);
                    objectHealthSl.value = ModifyValue(currentInformativeObject.CurrentHealth);
                    objectHealthT.text = ModifyValue(currentInformativeObject.CurrentHealth).ToString();
                }
            }
        }
    }
}
