/*
 * Fills its TextMeshProUGUI with the localized string for a serialized row id in the current game
 * language, wrapped by a prefix and suffix, refreshing on enable and on language change.
 */
using UnityEngine;
using TMPro;
using Google2u;
using Drasarex.MB.Data;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TextLocalizer : MonoBehaviour
    {
        [SerializeField]
        private LocalizationData.rowIds id;
        [SerializeField]
        private string prefixText;
        [SerializeField]
        private string suffixText;

        private TextMeshProUGUI textField;

        private void Awake()
        {
            // Cached in Awake, which runs before OnEnable calls Init.
            textField = GetComponent<TextMeshProUGUI>();
        }

        private void OnEnable()
        {
            PlayerDataManager.OnGameLanguageChanged += Init;
            Init();
        }

        private void OnDisable()
        {
            PlayerDataManager.OnGameLanguageChanged -= Init;

        }

        private void Init()
        {
            // Row id and language are passed to DB.Localize by their enum names.
            textField.text = string.Format("{0}{1}{2}", prefixText, DB.Localize(id.ToString(), PlayerDataManager.Instance.GameLanguage.ToString()), suffixText);
        }
    }
}
