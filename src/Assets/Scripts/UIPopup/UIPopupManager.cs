/*
 * Creates and shows the game's popups from prefabs loaded through BlResourcesLoader. The text,
 * image, notice and social popups are kept in static fields and reused: the first call
 * instantiates the prefab, later calls reset, reactivate and reopen the cached instance, and every
 * call then passes it the new content through Initialize and returns it. The drone reward and
 * error popups are instantiated fresh on each call and not tracked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public static class UIPopupManager
{
	/// <summary>
	/// One cached instance per popup kind; a null field means the next Create call instantiates it.
	/// Unity's overloaded == also treats a destroyed object as null, so a destroyed popup is
	/// rebuilt.
	/// </summary>
	public static UIPopupOneButton oneButtonPopup;
	public static UIPopupTwoButton twoButtonPopup;
	public static UIPopupImageOneButton oneButtonImagePopup;
	public static UIPopupImageTwoButton twoButtonImagePopup;
	public static UIPopupSocialLayer socialLayerPopup;
	public static UIPopupNoti notiPopup = null;



    /// <summary>
    /// Each reward call instantiates a new popup and nothing here keeps it, so two calls yield two
    /// separate instances.
    /// </summary>
    public static void CreateRewardPopup(DroneAdRewardType rewardType, double rewardTotalAmount)
    {
		GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UIPopupDrone.prefab"));
		UIPopupDrone uiPopup = newGameObject.GetComponent<UIPopupDrone>();
		uiPopup.InitializeDrone(rewardType, rewardTotalAmount);
    }

	public static void CreateSpecialTypeRewardPopup(BlAdvertiseManager.AdsType type, DroneAdRewardType rewardType, double rewardTotalAmount)
	{
		GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UIPopupDroneTest.prefab"));
		UIPopupDroneTest uiPopup = newGameObject.GetComponent<UIPopupDroneTest>();
		uiPopup.InitializeDrone(type, rewardType, rewardTotalAmount);
	}

	public static void CreateGetRewardPopup(DroneAdRewardType rewardType, double rewardTotalAmount)
	{
		GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UIPopupDroneReward.prefab"));
		UIPopupDroneReward uiPopup = newGameObject.GetComponent<UIPopupDroneReward>();
		uiPopup.InitializeDrone(rewardType, rewardTotalAmount);
	}

	public static void CreateErrorPopup(string errorMsg)
	{
		GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UIOneButtonPopup.prefab"));
		// Uses the one-button prefab but attaches UIPopupDroneFailure at runtime instead of
		// fetching a component, and leaves oneButtonPopup untouched.
		UIPopupDroneFailure uiPopup = newGameObject.AddComponent<UIPopupDroneFailure>();
		uiPopup.InitializeDrone(errorMsg);
	}

	public static UIPopupNoti CreateNotiPopup(string titleText, string context)
	{
		if (notiPopup == null)
		{

			GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UIPopupNoti.prefab"));
			notiPopup = newGameObject.GetComponent<UIPopupNoti>();
		}
		else
		{
			// Reuse path: Reset clears the previous content, SetActive undoes the deactivation
			// done when the close animation ended, StopAllCoroutines halts anything still running
			// from the last showing, and Open starts the open sequence again.
			notiPopup.Reset();
			notiPopup.gameObject.SetActive(true);
			notiPopup.StopAllCoroutines();
			notiPopup.Open();
		}

		// Runs on both paths, so a new popup and a reused one receive content the same way.
		notiPopup.Initialize(titleText, context);

		return notiPopup;
	}

	public static UIPopupOneButton CreateOneButtonPopup(string titleText, string context, string buttonText, UnityAction onButtonClick = null)
	{
		if (oneButtonPopup == null)
		{

			GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UIOneButtonPopup.prefab"));
			// The one- and two-button text popups add their component to the new instance, while
			// the image, notice and social popups fetch one the prefab already carries.
			oneButtonPopup = newGameObject.AddComponent<UIPopupOneButton>();
		}
		else
		{
			// On reuse Reset strips earlier button callbacks, so an onButtonClick from a previous
			// call does not fire again.
			oneButtonPopup.Reset();
			oneButtonPopup.gameObject.SetActive(true);
			oneButtonPopup.StopAllCoroutines();
			oneButtonPopup.Open();
		}

		oneButtonPopup.Initialize(titleText, context, buttonText, onButtonClick);

		return oneButtonPopup;
	}

	public static UIPopupTwoButton CreateTwoButtonPopup(string titleText, string context, string leftButtonText, string rightButtonText, UnityAction leftOnClick, UnityAction rightOnClick)
	{
		if (twoButtonPopup == null)
		{

			GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UITwoButtonPopup.prefab"));
			twoButtonPopup = newGameObject.AddComponent<UIPopupTwoButton>();
		}
		else
		{
			twoButtonPopup.Reset();
			twoButtonPopup.gameObject.SetActive(true);
			twoButtonPopup.StopAllCoroutines();
			twoButtonPopup.Open();
		}

		twoButtonPopup.Initialize(titleText, context, leftButtonText, rightButtonText, leftOnClick, rightOnClick);

		return twoButtonPopup;
	}

	public static void CreateAbuseWarningPopup()
	{
		// Title, body and label come from StringDataTable keys; pressing the button clears the
		// saved abuse flag, and the popup's own handler closes it.
		CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("abp001"), BlSingleton<StringDataTable>.Instance.Get("abp002"), BlSingleton<StringDataTable>.Instance.Get("abp003"), () =>
		{
			BlSingleton<GameSaveDataManager>.Instance.systemInfo.bAbused = false;
		});
	}
	public static UIPopupImageOneButton CreateOneButtonImagePopup(string titleText, Sprite contextImage, string buttonText, UnityAction onButtonClick = null)
	{
		if (oneButtonImagePopup == null)
		{

			GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UIOneButtonBigPopup.prefab"));
			oneButtonImagePopup = newGameObject.GetComponent<UIPopupImageOneButton>();
		}
		else
		{
			oneButtonImagePopup.Reset();
			oneButtonImagePopup.gameObject.SetActive(true);
			oneButtonImagePopup.StopAllCoroutines();
			oneButtonImagePopup.Open();
		}

		oneButtonImagePopup.Initialize(titleText, contextImage, buttonText, onButtonClick);

		return oneButtonImagePopup;
	}

	public static UIPopupImageTwoButton CreateTwoButtonImagePopup(string titleText, Sprite contextImage, string leftButtonText, string rightButtonText, UnityAction leftOnClick, UnityAction rightOnClick)
	{
		if (twoButtonImagePopup == null)
		{

			GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UITwoButtonBigPopup.prefab"));
			twoButtonImagePopup = newGameObject.GetComponent<UIPopupImageTwoButton>();
		}
		else
		{
			// UIPopupImageTwoButton.Reset only calls the base; its labels, image and listeners
			// were cleared when its previous close animation finished.
			twoButtonImagePopup.Reset();
			twoButtonImagePopup.gameObject.SetActive(true);
			twoButtonImagePopup.StopAllCoroutines();
			twoButtonImagePopup.Open();
		}

		twoButtonImagePopup.Initialize(titleText, contextImage, leftButtonText, rightButtonText, leftOnClick, rightOnClick);

		return twoButtonImagePopup;
	}

	public static UIPopupSocialLayer CreateSocialPopup(UISocialContextType type, bool bOpenedByButton = true)
	{
		if (socialLayerPopup == null)
		{

			GameObject newGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("UISocialFriend.prefab"));
			socialLayerPopup = newGameObject.GetComponent<UIPopupSocialLayer>();
		}
		else
		{
			socialLayerPopup.Reset();
			socialLayerPopup.gameObject.SetActive(true);
			socialLayerPopup.StopAllCoroutines();
			socialLayerPopup.Open();
		}

		socialLayerPopup.Initialize(type, bOpenedByButton);

		return socialLayerPopup;
	}
}
