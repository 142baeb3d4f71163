/*
 * Provides the invite version of the social popup. Its flow matches the gift context, but it loads
 * invitable friends instead of playing friends. Each page's profiles are appended without any
 * duplicate or save-data check. After a successful send, every list entry matching a selected ID
 * is removed, with no save record and no m_finishCallback call. A result popup then closes the
 * layer, and the selection is always cleared.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class UIPopupSocialInviteContext : UIPopupSocialContext
{        
    string m_logginUserId;

	public override UISocialContextType type {
		get{
			return UISocialContextType.Invite;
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
		base.Initialize(layer);

		// set string
		_titleName = LanguageFontSizeDataTable.SetFontSize_Bold
			(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("Fcb016"));
		_buttonName = LanguageFontSizeDataTable.SetFontSize_Bold
			(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("Fcb021"));
		_explainText = LanguageFontSizeDataTable.SetFontSize_Bold
					(FontSizeType.Small_A, BlSingleton<StringDataTable>.Instance.Get("Fcb017"));
	}

	public override void LoadFriendList ()
	{
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn ()) {
            // The list is only fetched when logged in; otherwise m_finishCallback never fires.
            BlSingleton<TZFacebookManager>.Instance.GetInvitableFriend(OnLoadFriendCallback);
		}
	}

	public override void LoadNextFriendList ()
	{
		// The cursor is cleared before the request, so repeated calls during a load are ignored
		// until the callback stores the next cursor.
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn () && !string.IsNullOrEmpty(m_nextPage) ) {
			string nextPage = m_nextPage;
			m_nextPage = null;
			UIInGameLoadingController.Show ();
			BlSingleton<TZFacebookManager>.Instance.GetNextPageData(nextPage, OnLoadFriendCallback);
		}
	}

    /* 데이터를 로드하는 콜백 함수 */
    protected void OnLoadFriendCallback(IGraphResult result)
    {
		object obj;
		if (result.ResultDictionary.TryGetValue ("data", out obj)) {
			List<object> friendsList = (List<object>)obj;
			List<TZFacebookProfile> info = m_friendList;

			int loop = friendsList.Count;
			for (int i = 0; i < loop; ++i) {
				TZFacebookProfile profile = new TZFacebookProfile ((Dictionary<string, object>)friendsList [i]);

				// Every profile is appended as is, with no check against existing entries or send
				// records.
				info.Add (profile);
			}
		}

		// A missing "paging" entry or "next" link sets m_nextPage to null, which ends further page
		// loads.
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

		// Hide runs even when no Show came before it, as on the first load.
		UIInGameLoadingController.Hide ();
    }

	public override void OnSendButtonClicked()
	{
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn () == true &&
			m_selectedUser.Count > 0) {
			// Invites use the same SendGift request as gifts, with an invite message and "Invite"
			// as the title.
			BlSingleton<TZFacebookManager>.Instance.SendGift("Play Zap Zombies with me!!", "Invite", m_selectedUser, OnSendInviteCallback);
		}else{
			// With no login or an empty selection, the Fcb020 popup opens without closing the
			// layer.
			OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb020"), null);
		}
	}

	public void OnSendInviteCallback(IAppRequestResult result)
	{		
		if (!result.Cancelled && result.Error == null) {
			

			// Log amount of friends about how many you sent invites.
			TZAnalyticsManager.LogFacebookAmountOfSendInvite(m_selectedUser.Count);

			// Log invite send page 
			if (m_layer.IsOpenedByButton)
				TZAnalyticsManager.LogFacebookSendInviteToButtonPopup ();
			else
				TZAnalyticsManager.LogFacebookSendInviteToAutoPopup ();

			for (int i = 0, loop = m_selectedUser.Count; i < loop; i++) {
				string userId = m_selectedUser[i];

				// The j-- after RemoveAt keeps the index on the element that shifted into slot j,
				// so adjacent matches are all removed. For example, [A, A, B] minus A removes slot
				// 0 twice and leaves [B].
				for( int j = 0; j < m_friendList.Count; j ++ ) {
					if( m_friendList[j].Id.CompareTo( userId ) == 0 ) {
						m_friendList.RemoveAt( j );
						j --;
					}
				}
			}

			// m_finishCallback is not called here; the layer closes through the popup's close
			// action.
			OnSendPopup(BlSingleton<StringDataTable> .Instance.Get("Fcb018"), m_layer.OnCloseSocialPopup);

		} else {
			if (result.Error != null) {
				OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb019"), m_layer.OnCloseSocialPopup);
			} else {
				OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb019"), m_layer.OnCloseSocialPopup);
			}
		}
		// The selection is cleared on success, cancel and error alike.
		ClearSendList ();
	}
}
