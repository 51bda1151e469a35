/*
 * Moves this marker to the position of whichever language item announces itself as selected,
 * listening only while enabled.
 */
using UnityEngine;

namespace Drasarex.MB.UI
{
	public class SelectedLanguageMark : MonoBehaviour
	{
		private void OnEnable()
		{
			LanguageItem.OnNewLanguageSelected += ChangeArrowsPosition;
		}
		private void OnDisable()
		{
			LanguageItem.OnNewLanguageSelected -= ChangeArrowsPosition;
		}

		private void ChangeArrowsPosition(Transform target)
		{
			transform.position = target.position;
		}
	}
}
