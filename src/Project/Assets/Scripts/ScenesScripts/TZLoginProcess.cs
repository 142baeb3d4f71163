/*
 * Shows the guest and Facebook login buttons and waits until isDone is set. The guest button opens
 * a two-choice popup: one choice ends the wait and the other starts Facebook login. Facebook login
 * shows a loading indicator while it runs. A success popup ends the wait, and a failure popup
 * leaves the buttons up so the user can try again.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;

public class TZLoginProcess : MonoBehaviour {
	/// <summary>
	/// Only OnRefuseButtonDown and OnDoneLogic set this, and nothing clears it, so a second
	/// LoginProcess run passes through the wait at once.
	/// </summary>
	bool isDone;

	public UILayerButton guestLoginButton;
	public UILayerButton facebookLoginButton;


	public IEnumerator LoginProcess()
	{
		guestLoginButton.gameObject.SetActive (true);
		facebookLoginButton.gameObject.SetActive (true);

		guestLoginButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold (FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get ("Fcb002"));
		facebookLoginButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold (FontSizeType.Small_A, BlSingleton<StringDataTable>.Instance.Get ("Fcb001"));

		// Checks once per frame.
		while (isDone == false) {
			yield return null;
		}

		guestLoginButton.gameObject.SetActive (false);
		facebookLoginButton.gameObject.SetActive (false);

		yield return null;
	}

	public void OnGuestButtonDown()
	{
		string contents = BlSingleton<StringDataTable>.Instance.Get ("Fcb005");
		UIPopupManager.CreateTwoButtonPopup (
			BlSingleton<StringDataTable>.Instance.Get ("Fcb002"),
			contents,
			BlSingleton<StringDataTable>.Instance.Get ("Fcb002"),
			BlSingleton<StringDataTable>.Instance.Get ("Fcb004"),
			OnRefuseButtonDown,
			OnRecommandButtonDown);
	}

	void OnRefuseButtonDown()
	{
		// Ends the wait without a Facebook login.
		isDone = true;
	}

	void OnRecommandButtonDown()
	{
		// Sends this choice down the same path as the Facebook button.
		OnFacebookButtonDown ();
	}

	public void OnFacebookButtonDown()
	{
		UIInGameLoadingController.Show ();
		BlSingleton<TZFacebookManager>.Instance.LogInWithReadPermission (OnFacebookLoginCallback);
	}

	void OnFacebookLoginCallback(ILoginResult result)
	{
		UIInGameLoadingController.Hide ();

		// On a cancel or error, the popup has no callback, so isDone stays false and the buttons
		// stay visible.
		if(result.Cancelled || result.Error != null)
		{
			UIPopupManager.CreateOneButtonPopup(
				BlSingleton<StringDataTable>.Instance.Get("Fcb001"),
				BlSingleton<StringDataTable>.Instance.Get("Fcb006"),
				BlSingleton<StringDataTable>.Instance.Get("bat007"),
				null);
		}
		else
		{
			// On success, the result is logged. The popup's button then ends the wait through
			// OnDoneLogic.
			TZAnalyticsManager.LogFacebookLoginInTitle();
			UIPopupManager.CreateOneButtonPopup(
				BlSingleton<StringDataTable>.Instance.Get("Fcb001"),
				BlSingleton<StringDataTable>.Instance.Get("Fcb008"),
				BlSingleton<StringDataTable>.Instance.Get("bat007"),
				OnDoneLogic);
		}
	}

	void OnDoneLogic()
	{
		isDone = true;
	}
}
