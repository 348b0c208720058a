/*
 * Editable sign whose text is shown while the player is near, unlocked for typing while the
 * interaction key is held, and saved under the "content" key. During editing, global input is
 * frozen through PCInput. CloseInput, which is also bound to Escape, makes the field read-only
 * again and unfreezes input. OnContentChanged stores the typed text in content, and GetData saves
 * that.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayerSystems;
using System.Collections.Generic;
using SaveLoadEngine;

namespace BuildingsEngine
{
    public class Sign : MonoBehaviour, IInteractable, ISaveable
    {
        [SerializeField] GameObject Canvas;
        [SerializeField] Text interactionInfoT;
        [SerializeField] InputField contentField;
        [SerializeField] GameObject closeButton;

        private void Start()
        {
            // Registered once at Start, so CloseInput runs on every Escape press, even when this
            // sign is not being edited, and each time sets FreezeInput to false.
            PCInput.Instance.Add_OnEscButtonPressed_Listener(CloseInput);
        }

        [SerializeField] private string defaultText = "";
        private string content = "";

        public void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            // Shows the text read-only with the close button hidden, resetting any editing UI left
            // from a previous visit.
            Canvas.SetActive(true);
            contentField.gameObject.SetActive(true);
            contentField.readOnly = true;

            interactionInfoT.gameObject.SetActive(true);
            closeButton.SetActive(false);

            interactionInfoT.text = "|" + InteractionKey + "| - edit";
        }

        public void OnInteractionKeyHold()
        {
            interactionInfoT.gameObject.SetActive(false);
            contentField.gameObject.SetActive(true);
            closeButton.SetActive(true);

            contentField.readOnly = false;

            //Open to edit
            PCInput.Instance.FreezeInput = true;
        }

        public void OnContentChanged(string text)
        {
            content = text;
        }

        public void CloseInput()
        {
            contentField.readOnly = true;

            //Close editing
            PCInput.Instance.FreezeInput = false;
            closeButton.SetActive(false);
        }

        public void HideInteractionInfo()
        {
            Canvas.SetActive(false);
        }

        #region SERIALIZATION
        public string GetUniqueID()
        {
            return "sign";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("content", content);

            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            // Missing data gives an empty string. The field is also set so the loaded text is
            // shown.
            content = (string)dataContainer.GetData("content", "");

            contentField.text = content;
        }

        public void SetupDefaultData()
        {
            contentField.text = defaultText;
        }
        #endregion
    }
}
