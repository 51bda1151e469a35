/*
 * The main menu window. At Start it wires its buttons to WindowManager actions, and it shows the
 * highest completed level whenever it activates. While enabled, PlayerDataManager.OnDataUpdated
 * calls Activate, so the level text follows data changes.
 */
using Drasarex.MB.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class StartWindow : Window
    {
        [SerializeField] private TMPro.TextMeshProUGUI currentLevel;

        [SerializeField] private Button dailyWindowBtn;
        [SerializeField] private Button trackWindowBtn;
        [SerializeField] private Button settingsWindowButton;

        [SerializeField] private Button skinWindowBtn;
        [SerializeField] private Button upgradeWindowBtn;

        [SerializeField] private Button playBtn;
        [SerializeField] private Button exitBtn;


        private void OnEnable() {
            // The subscription lasts only while the window is enabled, so a hidden window is not
            // re-shown by data updates.
            PlayerDataManager.OnDataUpdated += Activate;
        }

        private void OnDisable() {
            PlayerDataManager.OnDataUpdated -= Activate;
        }

        private void Start() {
            dailyWindowBtn.onClick.AddListener(WindowManager.Instance.OpenDaily);
            trackWindowBtn.onClick.AddListener(WindowManager.Instance.OpenAchievements);
            settingsWindowButton.onClick.AddListener(WindowManager.Instance.OpenSettings);

            skinWindowBtn.onClick.AddListener(WindowManager.Instance.OpenChangeSkin);
            upgradeWindowBtn.onClick.AddListener(WindowManager.Instance.OpenBonusUpgrade);

            playBtn.onClick.AddListener(WindowManager.Instance.StartGame);

            exitBtn?.onClick.AddListener(WindowManager.Instance.ExitApp);
        }

        public override void Activate() {
            // The text is set before base.Activate shows the object.
            currentLevel.text = PlayerDataManager.Instance.MaxCompletedLevel.ToString();

            base.Activate();
        }
    }
}
