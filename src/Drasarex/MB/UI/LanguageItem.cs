/*
 * Shows whether this button's language is the current game language, and switches to it when
 * clicked. Start wires the click and sets the label colour. While the object is enabled, the label
 * is recoloured on every language change. Whenever its language is current or clicked, the button
 * raises a static event carrying its transform, so a marker can move there.
 */
using Drasarex.MB.Core;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Drasarex.MB.UI
{
	[RequireComponent(typeof(Button))]
	public class LanguageItem : MonoBehaviour
	{
		public static event Action<Transform> OnNewLanguageSelected = (a) => { };

		[SerializeField] private Color defaultColor;
		[SerializeField] private Color selectedColor;
		[SerializeField] private TextMeshProUGUI languageText;
		[SerializeField] private LanguageEnum languageID;

		public LanguageEnum LanguageID => languageID;

		private void Start()
		{
			GetComponent<Button>().onClick.AddListener(OnClick);
			Init();
		}
		private void OnEnable()
		{
			PlayerDataManager.OnGameLanguageChanged += Init;
		}
		private void OnDisable()
		{
			PlayerDataManager.OnGameLanguageChanged -= Init;
		}

		private void Init()
		{
			if (PlayerDataManager.Instance.GameLanguage == languageID)
			{
				languageText.color = selectedColor;
				OnNewLanguageSelected(this.transform);
			}
			else
			{
				languageText.color = defaultColor;
			}
		}
		public void OnClick()
		{
			PlayerDataManager.Instance.ChangeGameLanguage(languageID);
			OnNewLanguageSelected(this.transform);
		}
	}
}
