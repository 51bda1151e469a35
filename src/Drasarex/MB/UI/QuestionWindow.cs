/*
 * Sub-window for leaving the game: leaving restores time scale 1 and loads the menu scene, and
 * staying raises OnStayPressed for the pause window.
 */
using System;
using UnityEngine;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	public class QuestionWindow : SettingsSubWindow
	{
		public static event Action OnStayPressed = () => { };

		public void ToMainMenu()
		{
			GameManager.Instance.SetGameTimeScale(1);
			Loader.Instance.LoadScene(Constant.MENU_SCENE);
		}
		public void BackToPauseWindow()
		{
			OnStayPressed();
		}
	}
}
