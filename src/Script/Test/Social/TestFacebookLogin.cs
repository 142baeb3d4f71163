/*
 * A test screen keeps one button's label in step with Facebook login state, after Awake
 * initializes the manager. A click logs in with read permissions or logs out. After login, the
 * label is refreshed from IsLoggedIn in the callback.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class TestFacebookLogin : MonoBehaviour
{
  public UILayerButton m_settingButtons;
  public TestFriendCell cell;
  public TZFacebookProfile friendInfo;

  void Awake()
  {

    BlSingleton<TZFacebookManager>.Instance.Initialize();
  }

  void Start()
  {
    RefreshFacebookButtonText(BlSingleton<TZFacebookManager>.Instance.IsLoggedIn());
  }

  public void OnFacebookLogInButtonClicked()
  {
    if (!BlSingleton<TZFacebookManager>.Instance.IsLoggedIn())
    {
      BlSingleton<TZFacebookManager>.Instance.LogInWithReadPermission(OnFacebookLogInCallback);
    }
    else
    {
      BlSingleton<TZFacebookManager>.Instance.LogOut();
      // Logout is treated as immediate, so the label is set to the logged-out text without asking
      // the manager again.
      RefreshFacebookButtonText(false);
    }
  }

  public void OnFacebookFriendListButtonClicked()
  {

  }

  private void RefreshFacebookButtonText(bool state)
  {
    if (state)
    {
      m_settingButtons.ButtonText.text = "Log Out";
    }
    else
    {
      m_settingButtons.ButtonText.text = "Log In";
    }
  }

  private void OnFacebookLogInCallback(ILoginResult result)
  {

    RefreshFacebookButtonText(BlSingleton<TZFacebookManager>.Instance.IsLoggedIn());
  }

  private void OnGetFriendList(IGraphResult result)
  {
    object obj;
    if (result.ResultDictionary.TryGetValue("data", out obj))
    {
      List<object> data = (List<object>)obj;
      // Only the first entry of the data list becomes a profile and is shown in the cell.
      friendInfo = new TZFacebookProfile((Dictionary<string, object>)data[0]);
      cell.UpdateInfo(friendInfo);
    }
  }
}
