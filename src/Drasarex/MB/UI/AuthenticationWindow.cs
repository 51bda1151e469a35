/*
 * Shows a sign-in form when the menu scene loads for a player who is not logged in. It turns
 * button clicks into static events that carry the typed email and password, for subscribers to act
 * on. The window listens back to AuthenticationManager only to hide its loading overlay. It closes
 * when a user enters, and stays open when the current user changes or an operation fails. On a
 * menu load without a login it waits for the fade-in to end before it activates; any other load
 * deactivates it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Data;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	public class AuthenticationWindow : UIElement
	{
		/// <summary>
		/// Each event starts with an empty handler, so Invoke never meets a null delegate even when
		/// nothing has subscribed.
		/// </summary>
		public static event Action<AuthenticationUserData> OnSignInClick = (a) => { };
		public static event Action<AuthenticationUserData> OnSignUpClick = (a) => { };
		public static event Action<AuthenticationUserData> OnLinkAnonymClick = (a) => { };
		public static event Action OnStayAnonymousClick = () => { };
		public static event Action OnUnlinkClick = () => { };

		[SerializeField]
		private GameObject loadingFader;
		[Space]
		[SerializeField]
		private TMP_InputField emailInput;
		[SerializeField]
		private TMP_InputField passInput;
		[Space]
		[SerializeField]
		private Button signInBtn;
		[SerializeField]
		private Button signUpBtn;
		[SerializeField]
		private Button anonymBtn;
		[SerializeField]
		private Button linkAnonymBtn;
		[SerializeField]
		private Button unlinkAnonymBtn;
		private AuthenticationUserData authenticationUserData;

		/// <summary>
		/// Each subscription here has a matching removal in OnDisable, so a disabled window gets no
		/// callbacks from the static SceneManager and AuthenticationManager events.
		/// </summary>
		protected override void OnEnable()
		{
			signInBtn.onClick.AddListener(SignInClick);
			signUpBtn.onClick.AddListener(SignUpClick);
			anonymBtn.onClick.AddListener(AnonymousClick);
			linkAnonymBtn.onClick.AddListener(LinkAnonymousClick);
			unlinkAnonymBtn.onClick.AddListener(UnlinkAnonymousClick);
			SceneManager.sceneLoaded += LogInWindow;
			AuthenticationManager.OnUserEnters += DeactivateLoadingFader;
			AuthenticationManager.OnCurrentUserChanged += OnCurrentUserChanged;
			AuthenticationManager.OnOperationFailed += OnOperationFailed;
		}

		protected override void OnDisable()
		{
			signInBtn.onClick.RemoveListener(SignInClick);
			signUpBtn.onClick.RemoveListener(SignUpClick);
			anonymBtn.onClick.RemoveListener(AnonymousClick);
			linkAnonymBtn.onClick.RemoveListener(LinkAnonymousClick);
			unlinkAnonymBtn.onClick.RemoveListener(UnlinkAnonymousClick);
			SceneManager.sceneLoaded -= LogInWindow;
			AuthenticationManager.OnUserEnters -= DeactivateLoadingFader;
			AuthenticationManager.OnCurrentUserChanged -= OnCurrentUserChanged;
			AuthenticationManager.OnOperationFailed -= OnOperationFailed;
		}

		/// <summary>
		/// Runs on each scene load. In the menu scene with no logged-in player, activation waits
		/// for the end of the fade-in. FaderEnd removes its own handler, so it fires once per load.
		/// Any other scene, or a logged-in player, closes the window.
		/// </summary>
		private void LogInWindow(Scene scene, LoadSceneMode loadSceneMode)
		{
			if ((scene.name.Equals(Constant.MENU_SCENE)) && (!PlayerDataManager.Instance.IsLoggedIn))
			{
				Fader.OnFadeInEnded += FaderEnd;
			}
			else
			{
				Deactivate();
			}
		}

		protected override void Activate()
		{
			// Prefills the fields from the stored user data; a null or empty email or password
			// becomes empty text.
			AuthenticationUserData userData = PlayerDataManager.Instance.currentUserData;
			if (userData != null)
			{
				emailInput.text = string.IsNullOrEmpty(userData.email) ? "" : userData.email;
				passInput.text = string.IsNullOrEmpty(userData.password) ? "" : userData.password;
			}
			base.Activate();
		}

		private void FaderEnd()
		{
			Fader.OnFadeInEnded -= FaderEnd;
			Activate();
		}

		private void SignInClick()
		{
			// InitializeData must run first because the events hand out authenticationUserData,
			// which is rebuilt from the inputs on each click.
			InitializeData();
			OnSignInClick.Invoke(authenticationUserData);
		}

		private void SignUpClick()
		{
			InitializeData();
			OnSignUpClick.Invoke(authenticationUserData);
			ActivateLoadingFader();
		}

		private void AnonymousClick()
		{
			InitializeData();
			OnStayAnonymousClick.Invoke();
			ActivateLoadingFader();
		}

		private void LinkAnonymousClick()
		{
			InitializeData();
			OnLinkAnonymClick.Invoke(authenticationUserData);
			ActivateLoadingFader();
		}

		private void UnlinkAnonymousClick()
		{
			OnUnlinkClick.Invoke();
			ActivateLoadingFader();
		}

		/// <summary>
		/// A new object is built on each click, so this code never changes data that was passed to
		/// an earlier handler.
		/// </summary>
		private void InitializeData()
		{
			authenticationUserData = new AuthenticationUserData()
			{
				email = emailInput.text,
				password = passInput.text
			};
		}

		private void ActivateLoadingFader()
		{
			ToggleLoadingFader(true);
		}

		/// <summary>
		/// Called when AuthenticationManager reports that a user entered: it hides the overlay and
		/// closes the window.
		/// </summary>
		private void DeactivateLoadingFader()
		{
			ToggleLoadingFader(false);
			Deactivate();
		}

		/// <summary>
		/// A failed operation or an unlinked account keeps the window open for another try.
		/// </summary>
		private void OnOperationFailed()
		{
			ToggleLoadingFader(false);
		}

		/// <summary>
		/// The new user data is ignored; only the overlay is hidden and the window stays active.
		/// </summary>
		private void OnCurrentUserChanged(AuthenticationUserData userData)
		{
			ToggleLoadingFader(false);
		}

		private void ToggleLoadingFader(bool activate)
		{
			loadingFader.SetActive(activate);
		}
	}
}
