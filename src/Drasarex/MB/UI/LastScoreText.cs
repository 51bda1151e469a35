using UnityEngine;
using TMPro;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Display Lastscore text
    /// </summary>
    public class LastScoreText : MonoBehaviour
    {
        /// <summary>
        /// TextMesh component of that object
        /// </summary>
        TextMeshProUGUI myTextField = null;

        private void Awake()
        {
            myTextField = GetComponent<TextMeshProUGUI>();
        }

        private void OnEnable()
        {
            // The value is refreshed on every enable and is not subscribed to later updates.
            myTextField.text = TextFormater.NumberFormat(PlayerDataManager.Instance.ScoreData.lastScore, 0);
        }
    }
}
