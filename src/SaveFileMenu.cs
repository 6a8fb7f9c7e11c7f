/*
 * Lets the player import or export the save state through a file path built from two input fields,
 * and reset the saved preferences. Any exception from import or export is caught and its message
 * is shown in an error overlay.
 */
using Core.Loading;
using Core.Messaging.UI;
using TMPro;
using UnityEngine;

namespace UI
{
    public class SaveFileMenu : MonoBehaviour
    {
        [SerializeField] private string defaultFolderPath = "C:\\Users\\Public\\Documents";
        [SerializeField] private string defaultFileName = "savefile1";
        [SerializeField] private TMP_InputField folderPathInputField;
        [SerializeField] private TMP_InputField fileNameInputField;
        [SerializeField] private GameObject errorOverlay;
        [SerializeField] private TMP_Text errorMessage;

        /// <summary>
        /// Joins the folder and file name with a backslash and adds .sav; the defaults give
        /// C:\Users\Public\Documents\savefile1.sav. The text is used as typed, with no checks here.
        /// </summary>
        private string FullPath => folderPathInputField.text + @"\" + fileNameInputField.text + ".sav";
        
        private void Awake()
        {
            folderPathInputField.text = defaultFolderPath;
            fileNameInputField.text = defaultFileName;
        }

        public void ImportSaveFile()
        {
            try
            {
                // Exceptions are shown instead of rethrown; nothing in this class hides the
                // overlay again.
                SaveStateFileIOStreamer.ImportSaveStateFromPath(FullPath);   
            }
            catch(System.Exception e)
            {
                errorOverlay.SetActive(true);
                errorMessage.text = e.Message;
            }
        }
        
        public void ExportSaveFile()
        {
            try
            {
                SaveStateFileIOStreamer.ExportSaveStateToPath(FullPath);   
            }
            catch(System.Exception e)
            {
                errorOverlay.SetActive(true);
                errorMessage.text = e.Message;
            }
        }
        
        public void ResetSavestate()
        {
            // Clears the preferences, reloads them from the cleared store, stamps the current
            // application version and raises the reset event for listeners.
            PlayerPreferences.Clear();
            PlayerPreferences.Load();
            PlayerPreferences.lastPlayedVersion = Application.version;
            UIMessageBus.InvokeResetButton();
        }
    }
}
