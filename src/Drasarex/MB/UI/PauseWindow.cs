/*
 * Runs the in-game pause panel: it shows the music and sound toggle states, the daily quest item
 * and the settings sub-windows, and on resume it plays a real-time countdown before raising
 * OnResumeGame. Start collects the sub-windows already under this object, including inactive ones.
 * OpenSubWindow falls back to instantiating a matching prefab and caches it. OnEnable refreshes
 * the toggles and quest item and hooks quest changes and the question window's stay button, which
 * closes the open sub-window. Activate does nothing while a GameManager exists and the game has
 * not started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Drasarex.MB.Core;
using Drasarex.MB.Data;

namespace Drasarex.MB.UI
{
	public class PauseWindow : Window
	{
		public static event Action OnResumeGame = () => { };
		[SerializeField] private GameObject rootHolder;
		[SerializeField] private TextMeshProUGUI soundActiveText;
		[SerializeField] private TextMeshProUGUI musicActiveText;
		[SerializeField] private DailyQuestItem dailyQuestItem;
		/// <summary>
		/// Number of countdown steps shown before play resumes; each step lasts countdownFrequency
		/// seconds of real time, so 3 steps at 0.6 wait about 1.8 s.
		/// </summary>
		[SerializeField] private int continueGameWaitTime = 3;
		[SerializeField] private Image timerTextFader;
		[SerializeField] private TextMeshProUGUI timerText;
		[SerializeField] private TweenScale timerTextScaler;
		[SerializeField] private float countdownFrequency = 0.6f;
		[SerializeField] private DoubleStateButton sfxBtn;
		[SerializeField] private DoubleStateButton musicBtn;
		[Space]
		[SerializeField] private List<GameObject> subWindowsPrefabs = new List<GameObject>();
		private Dictionary<SettingSubWindowType, SettingsSubWindow> subWindows = new Dictionary<SettingSubWindowType, SettingsSubWindow>();
		private SettingsSubWindow currentSubWindow;

		public SettingsData SettingsPreset => PlayerDataManager.Instance.SettingsPreset;

		private void Start()
		{
			InitWindows();
		}
		private void OnEnable()
		{
			InitSettings();
			dailyQuestItem.Init();
			timerText.enabled = false;
			timerTextFader.enabled = false;
			// The scale tween lasts exactly one countdown step, so each number's pop ends as the
			// next number appears.
			timerTextScaler.duration = countdownFrequency;
			PlayerDataManager.OnChangeDailyQuest += dailyQuestItem.Init;
			QuestionWindow.OnStayPressed += CloseCurrentSubWindow;
		}
		private void OnDisable()
		{
			PlayerDataManager.OnChangeDailyQuest -= dailyQuestItem.Init;
			QuestionWindow.OnStayPressed -= CloseCurrentSubWindow;
		}

		private void InitWindows()
		{
			// The true argument also finds sub-windows on inactive objects; a second sub-window of
			// a type already stored is logged and skipped, so the first one found wins.
			var components = transform.GetComponentsInChildren(typeof(SettingsSubWindow), true);
			subWindows.Clear();
			for (int i = 0; i < components.Length; i++)
			{
				var subWindow = components[i] as SettingsSubWindow;
				if (components[i])
				{
					if (!(subWindows.ContainsKey(subWindow.SubWindowType)))
					{
						subWindows.Add(subWindow.SubWindowType, subWindow);
						subWindow.Init();
					}
					else
					{
						Debug.Log("Settings subWindow dictionary already contains item: '" + subWindow.SubWindowType + "'");
					}

				}
			}
		}
		public override void Activate()
		{
			// A pause request before the game has started is dropped; with no GameManager in the
			// scene, the window opens anyway.
			if (GameManager.Instance != null && !GameManager.Instance.IsGameStarted)
				return;
			base.Activate();
			ActivateHolder();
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

		public void ResumeGame()
		{
			StartCoroutine(StartGameCountdown());
		}
		/// <summary>
		/// Hides the panel and counts down from continueGameWaitTime to 1 in unscaled time, so it
		/// still runs while the game time scale is zero; with a wait of 0 or less, OnResumeGame is
		/// raised at once.
		/// </summary>
		private IEnumerator StartGameCountdown()
		{
			timerText.enabled = true;
			timerTextFader.enabled = true;
			int timeToWait = continueGameWaitTime;
			DeactivateHolder();
			while (timeToWait > 0)
			{
				timerTextScaler.ResetToBeginning();
				timerTextScaler.PlayForward();
				timerText.text = timeToWait.ToString();
				yield return new WaitForSecondsRealtime(countdownFrequency);
				timeToWait--;
			}
			timerText.enabled = false;
			timerTextFader.enabled = false;
			OnResumeGame();
		}
		public void ToQuestionWindow()
		{
			OpenQuestionWindow();
		}
		public void ToggleMusic()
		{
			// The flag is flipped on the shared preset, then the music label and button are
			// redrawn from it.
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

		private void OpenSubWindow(SettingSubWindowType subWindowType)
		{
			if (subWindows.ContainsKey(subWindowType))
			{
				// The new sub-window is activated before the old one is deactivated; the old one is
				// left open when it is the same object.
				subWindows[subWindowType].Activate();
				if (currentSubWindow != null && currentSubWindow != subWindows[subWindowType])
				{
					currentSubWindow.Deactivate();
				}

				currentSubWindow = subWindows[subWindowType];
			}
			else
			{
				// Not cached yet: the first prefab whose SettingsSubWindow has the requested type
				// is instantiated under this window, then cached, initialised and shown; if no
				// prefab matches, nothing changes.
				for (int i = 0; i < subWindowsPrefabs.Count; i++)
				{
					var prefabSubWindow = subWindowsPrefabs[i].GetComponent<SettingsSubWindow>();
					if (prefabSubWindow.SubWindowType == subWindowType)
					{
						if (currentSubWindow != null)
						{
							currentSubWindow.Deactivate();
						}

						var subWindowGo = Instantiate(subWindowsPrefabs[i], this.transform);
						currentSubWindow = subWindowGo.GetComponent<SettingsSubWindow>();
						subWindows.Add(currentSubWindow.SubWindowType, currentSubWindow);
						currentSubWindow.Init();
						currentSubWindow.Activate();
						break;
					}
				}
			}
			// Logs when neither the cache nor the prefabs supplied a window of the requested type.
			if (currentSubWindow.SubWindowType != subWindowType)
				Debug.LogFormat("ERROR! Cant find window with type: {0}", subWindowType);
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
		public void CloseCurrentSubWindow()
		{
			// Clearing the reference means the next OpenSubWindow has nothing old to deactivate.
			currentSubWindow?.Deactivate();
			currentSubWindow = null;
		}

		public void OpenQuestionWindow()
		{
			OpenSubWindow(SettingSubWindowType.Question);
		}
		public void OpenInitial()
		{
			OpenSubWindow(SettingSubWindowType.Initial);
		}
	}
}
