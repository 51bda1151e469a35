/*
 * Base panel for settings sub-windows, keyed by its type; showing and hiding toggle a child root,
 * which is hidden on enable, disable and Init, so a panel stays closed until Activate.
 */
using Drasarex.MB.Core;
using UnityEngine;

namespace Drasarex.MB.UI
{
	public class SettingsSubWindow : MonoBehaviour
	{
		[SerializeField] private SettingSubWindowType subWindowType;
		[SerializeField] private GameObject rootHolder;

		public SettingSubWindowType SubWindowType => subWindowType;

		private void OnEnable()
		{
			Deactivate();
		}
		private void OnDisable()
		{
			Deactivate();
		}

		public virtual void Init()
		{
			Deactivate();
		}
		public virtual void Activate()
		{
			rootHolder.SetActive(true);
		}
		public virtual void Deactivate()
		{
			rootHolder.SetActive(false);
		}
	}
}
