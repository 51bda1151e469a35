/*
 * Sets its label to the word Level followed by the index; Init(3) shows "Level 3".
 */
using TMPro;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class LevelItem : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI levelText;

        public void Init(int levelIndex)
        {
            levelText.text = string.Format("{0} {1}", "Level", levelIndex.ToString());
        }
    }
}
