/*
 * Editor-time label that shows the configured public version name above the application version,
 * with the second line in grey; it updates only in OnValidate.
 */
using TMPro;
using UnityEngine;

public class VersionNumberDisplay : MonoBehaviour
{
    [SerializeField] private TMP_Text text;

    void OnValidate()
    {
        text = GetComponent<TMP_Text>();
        text.text = $"<b>{publicVersionName}\n<color=#888>v{Application.version}</b>";
    }


    [SerializeField]
    private string publicVersionName = "Alpha";



}
