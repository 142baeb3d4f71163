/*
 * Provides the gift version of the social popup. It sets localized title, button and explain
 * strings, loads friends who play the game from the Facebook Graph API one page at a time, and
 * sends gift requests to the selected users. Loaded profiles build up in the shared m_friendList,
 * and a profile is skipped if it is already recorded in the send save data or already in the list.
 * m_nextPage holds the cursor for the next page. After a successful send, each recipient is saved
 * with the current UTC time and removed from the list, m_finishCallback refreshes the view, and a
 * result popup closes the layer.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class UIPopupSocialGiftContext : UIPopupSocialContext
{        
    string m_logginUserId;

	public override UISocialContextType type {
		get{
			return UISocialContextType.Gift;
		}
	}

	private string _titleName;
	public override string titleName {
		get{
			return _titleName;
		}
	}

	private string _buttonName;
	public override string buttonName {
		get{
			return _buttonName;
		}
	}

	private string _explainText;
	public override string explainText {
		get{
			return _explainText;
		}
	}

	// Initializer
	public override void Initialize(UIPopupSocialLayer layer)
	{
		// Base initialization runs before the strings are built.
		base.Initialize(layer);

		// set string
		_titleName = LanguageFontSizeDataTable.SetFontSize_Bold
			(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("Fcb009"));
		_buttonName = LanguageFontSizeDataTable.SetFontSize_Bold
			(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("Fcb021"));
		_explainText = LanguageFontSizeDataTable.SetFontSize_Bold
			(FontSizeType.Small_A, BlSingleton<StringDataTable>.Instance.Get("Fcb010"));
	}

	public override void LoadFriendList ()
	{
		// When not logged in, nothing is requested and m_finishCallback is never called, so the
		// table is not refreshed.
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn ()) {
			BlSingleton<TZFacebookManager>.Instance.GetPlayingFriend(OnLoadFriendCallback);
		}
	}

	public override void LoadNextFriendList ()
	{
		// The cursor is copied and cleared before the request, so a second call while this page is
		// loading finds it empty and does nothing. The callback sets it again from the response.
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn () && !string.IsNullOrEmpty(m_nextPage) ) {
			string nextPage = m_nextPage;
			m_nextPage = null;
			// This loading indicator is hidden at the end of OnLoadFriendCallback.
			UIInGameLoadingController.Show ();
			BlSingleton<TZFacebookManager>.Instance.GetNextPageData(nextPage, OnLoadFriendCallback);
		}
	}

    /* 데이터를 로드하는 콜백 함수 */
    protected void OnLoadFriendCallback(IGraphResult result)
    {
		object obj;
		// The "data" entry is a list of friend dictionaries, and each one becomes a
		// TZFacebookProfile.
		if (result.ResultDictionary.TryGetValue ("data", out obj)) {
			List<object> friendsList = (List<object>)obj;
			List<TZFacebookProfile> info = m_friendList;

			int loop = friendsList.Count;
			for (int i = 0; i < loop; ++i) {
				TZFacebookProfile profile = new TZFacebookProfile ((Dictionary<string, object>)friendsList [i]);

				bool bRecorded = false;
				// Friends who already have a gift send record are left out of the list.
				if (BlSingleton<SocialSaveDataManager>.Instance.socialSendData.IsRecordedUserExist (profile.Id)) {
					bRecorded = true;
				}

				int val = info.Count;
				// This linear scan skips friends already in the list, so loading the same page
				// twice adds nothing. The work grows with list size times page size.
				for (int j = 0; j < val; j++) {
					if (info [j].Id.CompareTo (profile.Id) == 0) {
						bRecorded = true;
						break;
					}
				}

				if (!bRecorded) {
					info.Add (profile);
				}
			}
		}

		// With no "paging" entry or no "next" link, m_nextPage becomes null and LoadNextFriendList
		// stops requesting.
		if (result.ResultDictionary.TryGetValue ("paging", out obj)) {
			Dictionary<string, object> paging = (Dictionary<string, object>)obj;
			if (paging.TryGetValue ("next", out obj)) {
				m_nextPage = (string)obj;
			} else {
				m_nextPage = null;
			}
		} else {
			m_nextPage = null;
		}

		if( m_finishCallback != null ) 
			m_finishCallback();

		// Hide also runs after the first load, even though LoadFriendList never called Show.
		UIInGameLoadingController.Hide ();
    }

	public override void OnSendButtonClicked()
	{
		// Sending needs a login and at least one selected user. Otherwise the Fcb013 popup opens
		// with no close action.
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn () == true &&
			m_selectedUser.Count > 0) {
			BlSingleton<TZFacebookManager>.Instance.SendGift("Zap Zombies Gift!", "Gift", m_selectedUser, OnSendGiftCallback);
		}else{
			OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb013"), null);
		}
	}

	public void OnSendGiftCallback(IAppRequestResult result)
	{		
		if (!result.Cancelled && result.Error == null) {

			// Log amount of friends about how many you sent gift.
			TZAnalyticsManager.LogFacebookAmountOfSendGift(m_selectedUser.Count);

			// Log gift send page 
			if (m_layer.IsOpenedByButton)
				TZAnalyticsManager.LogFacebookSendGiftToButtonPopup ();
			else
				TZAnalyticsManager.LogFacebookSendGiftToAutoPopup ();

			// A single timestamp is shared by every record from this send.
			System.DateTime date = System.DateTime.UtcNow;
			for (int i = 0, loop = m_selectedUser.Count; i < loop; i++) {
				SocialSendSaveDataRecord record = new SocialSendSaveDataRecord();
				record.Initialize();
				record.userId = m_selectedUser[i];
				record.sentDate = date;
				BlSingleton<SocialSaveDataManager>.Instance.socialSendData.AddRecord(record);

                // Only the first profile whose Id matches the recipient is removed.
                TZFacebookProfile profile = m_friendList.Find(item => {
                    if(item.Id.CompareTo(record.userId) == 0)
                        return true;

                    return false;
                }
                );

                m_friendList.Remove(profile);
            }

			// The view is refreshed after the sent friends have been removed from the list.
			if (m_finishCallback != null) {
				m_finishCallback();
			}

			OnSendPopup(BlSingleton<StringDataTable> .Instance.Get("Fcb011"), m_layer.OnCloseSocialPopup);

		} else {
			if (result.Error != null) {
				OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb012"), m_layer.OnCloseSocialPopup);
			} else {
				OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb012"), m_layer.OnCloseSocialPopup);
			}
		}
		// The selection is cleared after a success, a cancel or an error.
		ClearSendList ();
	}
}
