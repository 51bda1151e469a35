/*
 * Runs a carousel for choosing music tracks. Two TrackItem views swap roles as the player swipes
 * or presses the arrows, a coroutine slides the scroll view between them, and the panel below
 * shows the unlock price, quest progress or select state of the track in view. The index and track
 * data live in two linked properties, and setting the data raises OnCurrentTrackDataChanged. The
 * first OnEnable starts on the player's selected track; later enables keep the track last viewed.
 */
using System;
using System.Collections;
using System.Linq;
using TMPro;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
	public class TracksWindow : Window, ISwipeController
	{
		public static event Action OnBeginDrag = () => { };
		public static event Action<TrackData> OnScrollEnd = (a) => { };
		public static event Action<TrackData> OnScrollStart = (a) => { };
		public static event Action<TrackData> OnCurrentTrackDataChanged = (a) => { };
		public static event Action<TrackData> OnSelectedTrackChange = (a) => { };
		public static event Action<TrackData> OnTrackUnlocked = (a) => { };

		[SerializeField] private Button leftScrollBtn;
		[SerializeField] private Button rightScrollBtn;
		[SerializeField] private Image unlockResourceIcon;
		[SerializeField] private TextMeshProUGUI unlockPriceText;
		[SerializeField] private Button unlockBtn;
		[SerializeField] private Button selectBtn;
		[SerializeField] private Button selectedBtn;
		[SerializeField] private TextMeshProUGUI trackDescription;
		[SerializeField] private TextMeshProUGUI trackProgress;
		[SerializeField] private TextMeshProUGUI trackName;
		[SerializeField] private ScrollRect trackScrollRect;
		private float beginDragXPos;

		public TrackDataAsset TracksAsset => AssetBundlesManager.Instance.TracksAsset;
		private int _currentTrackIndex;
		private TrackData _currentTrackData;
		/// <summary>
		/// Setting the index updates CurrentTrackData only after initialisation, so
		/// InitSelectedTrack can set the data first and the index second without the index setter
		/// overriding the data.
		/// </summary>
		private int CurrentTrackIndex
		{
			get => _currentTrackIndex;
			set
			{
				_currentTrackIndex = value;
				if (isTracksInited)
					CurrentTrackData = TracksAsset.trackData[_currentTrackIndex];
			}
		}
		private TrackData CurrentTrackData
		{
			get => _currentTrackData;
			set
			{
				// The change event fires only for a different TrackData reference; assigning the
				// same one raises nothing.
				if (_currentTrackData != value)
				{
					_currentTrackData = value;
					OnCurrentTrackDataChanged(_currentTrackData);
				}
			}
		}

		[SerializeField] private TrackItem currentTrackItem;
		[SerializeField] private TrackItem nextTrackItem;
		private bool isTracksInited = false;
		private Coroutine scrollCoroutine;

		private void OnEnable()
		{
			InitSelectedTrack();
			// A scroll cut short when the window closed goes on where it stopped: toward 0 when the
			// incoming item was put first, toward 1 when it was put last.
			if (scrollCoroutine != null)
				scrollCoroutine = StartCoroutine(StartScrollSlightly(nextTrackItem.transform.GetSiblingIndex() == 0 ? 0f : 1f));
			AudioManager.Instance.FadeInAllPlaylists();
			AudioManager.Instance.PlayPlaylistTrackPreview(CurrentTrackData);
		}
		public override void Deactivate()
		{
			base.Deactivate();
			AudioManager.Instance.StopMusic();
		}

		public void BeginDrag(Vector3 point)
		{
			OnBeginDrag();
			beginDragXPos = point.x;
		}
		public void EndDrag(Vector3 point)
		{
			// Free dragging is turned off for the animated scroll; it comes back when the scroll
			// ends or when no scroll is possible.
			trackScrollRect.horizontal = false;
			// Dragging right goes to the previous track and dragging left to the next; an equal x
			// counts as left.
			if (point.x > beginDragXPos)
				ScrollRight();
			else
				ScrollLeft();
		}

		/// <summary>
		/// Next track: the index grows by one and the incoming item gets the new data. The view
		/// jumps back one page while that item moves to last place, so the current item stays in
		/// view. The coroutine then slides toward 1, and the new item comes in from the right.
		/// </summary>
		public void ScrollLeft()
		{
			if (MayScroll(false))
			{
				CurrentTrackIndex++;
				UpdateScrollButtons();
				nextTrackItem.Init(CurrentTrackData);
				AudioManager.Instance.PlayPlaylistTrackPreview(CurrentTrackData);
				trackScrollRect.horizontalNormalizedPosition -= 1f;
				nextTrackItem.transform.SetAsLastSibling();
				Scroll(false);
			}
			else
			{
				trackScrollRect.horizontal = true;
			}
		}
		/// <summary>
		/// Previous track: the position jumps up one page while the incoming item moves to first
		/// place, which keeps the current item in view; the coroutine then slides toward 0.
		/// </summary>
		public void ScrollRight()
		{
			if (MayScroll(true))
			{
				CurrentTrackIndex--;
				UpdateScrollButtons();
				nextTrackItem.Init(CurrentTrackData);
				AudioManager.Instance.PlayPlaylistTrackPreview(CurrentTrackData);
				trackScrollRect.horizontalNormalizedPosition += 1;
				nextTrackItem.transform.SetAsFirstSibling();
				Scroll(true);
			}
			else
			{
				trackScrollRect.horizontal = true;
			}
		}
		public void Scroll(bool isRight)
		{
			var targetVal = isRight ? 0f : 1f;
			// Only one scroll animation runs at a time; MayScroll refuses a second request made
			// while one runs.
			if (scrollCoroutine == null)
				scrollCoroutine = StartCoroutine(StartScrollSlightly(targetVal));
		}

		private void InitSelectedTrack()
		{
			if (!isTracksInited)
			{
				// The saved selected track id picks the starting track, and that track's place in
				// the list becomes the starting index.
				CurrentTrackData = TracksAsset.trackData.FirstOrDefault(track => track.id == PlayerDataManager.Instance.SelectedTrackID);
				CurrentTrackIndex = TracksAsset.trackData.LastIndexOf(CurrentTrackData);
				UpdateScrollButtons();
				currentTrackItem.Init(CurrentTrackData);
				UpdateUI();
				isTracksInited = true;
			}
		}
		private bool MayScroll(bool isRight)
		{
			// True when no scroll is running and a neighbour exists in the requested direction; for
			// an empty list both directions give false.
			return scrollCoroutine == null && (isRight ? CurrentTrackIndex - 1 >= 0 :
				CurrentTrackIndex + 1 < TracksAsset.trackData.Count);
		}
		private void UpdateUI()
		{
			UpdateName();
			// The detail panel depends on how the track is obtained. Purchasable tracks show no
			// description. Daily-bonus tracks show a fixed reward line, hide progress and offer
			// buttons only once unlocked. Quest and achievement tracks show progress and are
			// granted once their quest is completed.
			switch (CurrentTrackData.takenType)
			{
				case TakenType.Purchasable:
					ToggleTrackDescription(false);
					UpdateButton();
					break;
				case TakenType.DailyBonus:
					ToggleTrackDescription(true);
					trackDescription.text = DB.Localize(Google2u.LocalizationData.rowIds.ID_REWARD_FOR_DAILY_BONUS);
					trackProgress.enabled = false;
					if (!currentTrackItem.IsLocked)
						UpdateButton();
					else
						DeactivateAllButtons();
					break;
				case TakenType.DailyQuest:
				case TakenType.Achievement:
					ToggleTrackDescription(true);
					if (PlayerDataManager.Instance.ConditionTakenObjects[CurrentTrackData.id].QuestData.IsCompleted)
					{
						// A completed quest track is added to the player's tracks every time the
						// panel is redrawn for it.
						PlayerDataManager.Instance.AddTrack(CurrentTrackData);
						UpdateButton();
					}
					else
						DeactivateAllButtons();
					break;
			}
		}
		private void UpdateName()
		{
			trackName.text = CurrentTrackData.name;
		}
		private void UpdateButton()
		{
			if (currentTrackItem.IsLocked)
				ActivateUnlockButton();
			else
				MarkAsSelected(CurrentTrackData.id == PlayerDataManager.Instance.SelectedTrackID);
		}

		/// <summary>
		/// Eases the position a quarter of the remaining gap per frame until it is within 0.01,
		/// then snaps to the target; from 0 toward 1 it goes 0.25, 0.44, 0.58 and onward, about 17
		/// frames. The two items then swap roles so currentTrackItem is the one in view, and the
		/// panel, the buttons and free dragging are restored.
		/// </summary>
		private IEnumerator StartScrollSlightly(float targetVal)
		{
			ToggleButtonsInteractable(false);
			OnScrollStart(CurrentTrackData);

			while (Math.Abs(trackScrollRect.horizontalNormalizedPosition - targetVal) >= 0.01f)
			{
				trackScrollRect.horizontalNormalizedPosition = Mathf.Lerp(trackScrollRect.horizontalNormalizedPosition, targetVal, 0.25f);
				yield return null;
			}
			trackScrollRect.horizontalNormalizedPosition = targetVal;

			var temp = currentTrackItem;
			currentTrackItem = nextTrackItem;
			nextTrackItem = temp;

			UpdateUI();
			OnScrollEnd(CurrentTrackData);
			ToggleButtonsInteractable(true);
			scrollCoroutine = null;
			trackScrollRect.horizontal = true;
		}

		private void ToggleTrackDescription(bool isOn)
		{
			if (isOn)
			{
				var questData = PlayerDataManager.Instance.ConditionTakenObjects[CurrentTrackData.id].QuestData;
				trackDescription.text = string.Format(DB.Localize(questData.Description), questData.QuestTarget);
				// A completed quest shows full progress, for example 10 of 10, whatever progress
				// is stored.
				int progress = questData.IsCompleted ? questData.QuestTarget : questData.QuestProgress;
				trackProgress.text = string.Format(DB.Localize(questData.QuestProgressTitle),
					progress, questData.QuestTarget);
				trackDescription.enabled = true;
				trackProgress.enabled = true;
			}
			else
			{
				trackDescription.enabled = false;
				trackProgress.enabled = false;
			}
		}
		private void DeactivateAllButtons()
		{
			unlockBtn.gameObject.SetActive(false);
			selectedBtn.gameObject.SetActive(false);
			selectBtn.gameObject.SetActive(false);
		}
		private void ActivateUnlockButton()
		{
			unlockBtn.gameObject.SetActive(true);
			selectedBtn.gameObject.SetActive(false);
			selectBtn.gameObject.SetActive(false);
			unlockResourceIcon.sprite = UIManager.Instance.GetResourceIcon(CurrentTrackData.priceCurrency);
			unlockPriceText.text = TextFormater.NumberFormat(CurrentTrackData.priceValue, 0);
		}
		private void UpdateScrollButtons()
		{
			// The left arrow shows while an earlier track exists and the right arrow while a later
			// one does; with a single track, both are hidden.
			leftScrollBtn.gameObject.SetActive(CurrentTrackIndex > 0);
			rightScrollBtn.gameObject.SetActive(CurrentTrackIndex < TracksAsset.trackData.Count - 1);
		}
		private void ToggleButtonsInteractable(bool isOn)
		{
			unlockBtn.interactable = isOn;
			selectBtn.interactable = isOn;
		}
		private void MarkAsSelected(bool isSelected)
		{
			unlockBtn.gameObject.SetActive(false);
			if (isSelected)
			{
				selectedBtn.gameObject.SetActive(true);
				selectBtn.gameObject.SetActive(false);
			}
			else
			{
				selectBtn.gameObject.SetActive(true);
				selectedBtn.gameObject.SetActive(false);
			}
		}

		public void SelectTrack()
		{
			// UpdateButton compares against the selected id stored in PlayerDataManager, so the
			// Selected state shows only once a listener has stored the new id.
			OnSelectedTrackChange.Invoke(CurrentTrackData);
			UpdateButton();
		}
		public void UnlockTrack()
		{
			// Pays only when the balance covers the price; a price of 500 with 500 held succeeds.
			// The item is re-initialised so its locked state is re-read before the buttons are
			// redrawn.
			if (CurrentTrackData.priceValue <= PlayerDataManager.Instance.GetResourceCount(CurrentTrackData.priceCurrency))
			{
				PlayerDataManager.Instance.ReduceResource(CurrentTrackData.priceCurrency, CurrentTrackData.priceValue);
				OnTrackUnlocked(CurrentTrackData);
				currentTrackItem.Init(CurrentTrackData);
				UpdateButton();
			}
			else
			{
				WindowManager.Instance.DisplayUnavailableMessage();
			}
		}
	}
}
