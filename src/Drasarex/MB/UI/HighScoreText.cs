/*
 * Keeps a TextMeshPro label showing the player's high score, formatted through TextFormater and
 * refreshed each time PlayerDataManager raises OnDataUpdated.
 */
using UnityEngine;
using TMPro;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Display Highscore text
    /// </summary>
    public class HighScoreText : MonoBehaviour
    {
        /// <summary>
        /// TextMesh component of that object
        /// </summary>
        TextMeshProUGUI myTextField = null;

        private void OnEnable()
        {
            PlayerDataManager.OnDataUpdated += UpdateScore;
        }

        private void OnDisable()
        {
            PlayerDataManager.OnDataUpdated -= UpdateScore;
        }

        private void Awake()
        {
            // Cached in Awake so the field exists before any update can run.
            myTextField = GetComponent<TextMeshProUGUI>();
        }

        private void Start()
        {
            // Fills the label once at start, since otherwise the text would stay unset until the
            // first data update.
            UpdateScore();
        }

        /// <summary>
        /// Update score text
        /// </summary>
        private void UpdateScore()
        {
            myTextField.text = TextFormater.NumberFormat(PlayerDataManager.Instance.ScoreData.highScore, 0);
        }
    }
}
