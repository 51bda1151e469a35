/*
 * Drives the settings panel used from the menu or from gameplay: it shows the music and sound
 * toggle states, switches between the sub-windows listed in the inspector, and raises
 * OnRestartTutorialClick from the tutorial button. Start builds the type-to-panel table from
 * windowsOnScene and wires the tutorial button, and OnEnable redraws the toggles. The Initial type
 * is not a panel here; it means closing whatever sub-window is open.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Data;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	public class SettingsWindow : Window
	{
		public static event Action OnRestartTutorialClick = () => { };
		/// <summary>
		/// When true, the background object is hidden on Activate; when false, it is shown.
		/// </summary>
		[SerializeField] private bool inMenuWindow = true;
		[SerializeField] private GameObject rootHolder;
		[SerializeField] private GameObject background;
		[SerializeField] private TextMeshProUGUI soundActiveText;
		[SerializeField] private TextMeshProUGUI musicActiveText;
		[SerializeField] private DoubleStateButton sfxBtn;
		[SerializeField] private DoubleStateButton musicBtn;
		[SerializeField] private Button tutorialBtn;
		[Space]
		[SerializeField] private List<GameObject> windowsOnScene = new List<GameObject>();

		private Dictionary<SettingSubWindowType, SettingsSubWindow> settingPanelItems = new Dictionary<SettingSubWindowType, SettingsSubWindow>();
		private SettingsSubWindow currentWindow = null;
		private float playlistMasterVolume;

		public SettingsData SettingsPreset => PlayerDataManager.Instance.SettingsPreset;

		private void Start()
		{
			InitWindows();
			tutorialBtn.onClick.AddListener(RestartTutorial);
		}

		private void OnEnable()
		{
			InitSettings();
		}

		public override void Activate()
		{
			// Opening is dropped while a GameManager exists and the game has not yet started.
			if (GameManager.Instance != null && !GameManager.Instance.IsGameStarted)
				return;
			base.Activate();
			ActivateHolder();

			background.SetActive(!inMenuWindow);
		}
		public override void Deactivate()
		{
			DeactivateHolder();
			base.Deactivate();
		}
		public override Transform GetRoot()
		{
			return rootHolder.transform;
		}

		public void ToggleMusic()
		{
			// Flips the flag on the shared preset read through SettingsPreset, then redraws only
			// the music label and button.
			PlayerDataManager.Instance.SettingsPreset.isMusicEnabled = !SettingsPreset.isMusicEnabled;
			UpdateMusicUI();
		}
		public void ToggleSound()
		{
			PlayerDataManager.Instance.SettingsPreset.isSoundEnabled = !SettingsPreset.isSoundEnabled;
			UpdateSoundUI();
		}


		private void ActivateHolder()
		{
			rootHolder.SetActive(true);
		}
		private void DeactivateHolder()
		{
			rootHolder.SetActive(false);
		}

		private void InitWindows()
		{
			for (int i = 0; i < windowsOnScene.Count; i++)
			{
				var item = windowsOnScene[i].GetComponent<SettingsSubWindow>();
				// Entries without a SettingsSubWindow are skipped; a second panel of a type
				// already registered is logged as an error and is not initialised.
				if (item)
				{
					if (!settingPanelItems.ContainsKey(item.SubWindowType))
					{
						settingPanelItems.Add(item.SubWindowType, item);
						item.Init();
					}
					else
					{
						Debug.LogError("Window dictionary already contains item: '" + item.SubWindowType + "'");
					}
				}
			}
		}
		private void OpenSubWindow(SettingSubWindowType windowType)
		{
			// Initial closes whatever is open and leaves no current panel, for example when going
			// back from the language panel to the main settings view.
			if (windowType == SettingSubWindowType.Initial)
			{
				if (currentWindow) currentWindow.Deactivate();
				currentWindow = null;
			}
			else if (settingPanelItems.ContainsKey(windowType))
			{
				if (currentWindow) currentWindow.Deactivate();
				settingPanelItems[windowType].Activate();
				currentWindow = settingPanelItems[windowType];
			}
			else
			{
				Debug.LogError("Window dictionary doesn`t contain key: '" + windowType + "'");
			}
		}
		private void InitSettings()
		{
			UpdateMusicUI();
			UpdateSoundUI();
		}
		private void UpdateMusicUI()
		{
			if (SettingsPreset.isMusicEnabled)
			{
				musicActiveText.text = DB.Localize(Google2u.LocalizationData.rowIds.ID_MUSIC_ON);
				musicBtn.Activate(true);
			}
			else
			{
				musicActiveText.text = DB.Localize(Google2u.LocalizationData.rowIds.ID_MUSIC_OFF);
				musicBtn.Activate(false);
			}
		}
		private void UpdateSoundUI()
		{
			if (SettingsPreset.isSoundEnabled)
			{
				soundActiveText.text = DB.Localize(Google2u.LocalizationData.rowIds.ID_SFX_ON);
				sfxBtn.Activate(true);
			}
			else
			{
				soundActiveText.text = DB.Localize(Google2u.LocalizationData.rowIds.ID_SFX_OFF);
				sfxBtn.Activate(false);
			}
		}
		private void RestartTutorial()
		{
			OnRestartTutorialClick();
		}
		public void OpenLanguageWindow()
		{
			OpenSubWindow(SettingSubWindowType.Language);
		}
		public void OpenInitial()
		{
			InitSettings();
			OpenSubWindow(SettingSubWindowType.Initial);
		}
	}
}
