/*
 * Runs the return-gift mode of the social popup, plus the loading of gifts received through
 * Facebook. Initialize fills the title, button and explain strings. LoadFriendList turns stored
 * received-gift records into preselected rows in the shared friend and selection lists.
 * OnSendButtonClicked sends one gift request to every selected id, and its callback marks the
 * matching records as returned. LoadFriendGiftList fetches pending gift requests, stores up to ten
 * records and looks up each new sender's name; m_receivedFriendsCount counts the lookups still
 * pending, so m_finishGiftCallback and a save run once the last one answers, or at once when
 * nothing new was stored.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class UIPopupSocialReturnContext : UIPopupSocialContext
{
	// 받아온 선물 횟수에 대해서 로그를 기록할 수 있도록 한다.
	int m_receivedFriendsCount;
	/// <summary>
	/// Invoked when gift loading ends: after the last sender-name reply, or directly when the
	/// result had no data or no new record was stored.
	/// </summary>
	UnityEngine.Events.UnityAction m_finishGiftCallback;

	public override UISocialContextType type {
		get{
			return UISocialContextType.Return;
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

	public UnityEngine.Events.UnityAction finishGiftCallback{
		set{
			m_finishGiftCallback = value;
		}
	}
        
	public override void OnFinishClosedAnimation ()
	{
		// Empties the rows after the close animation so the next LoadFriendList starts from an
		// empty list.
		m_friendList.Clear ();
	}

	// Initializer
	public override void Initialize(UIPopupSocialLayer layer)
	{
		base.Initialize(layer);

		// set string
		_titleName = LanguageFontSizeDataTable.SetFontSize_Bold
			(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("Fcb014"));
		_buttonName = LanguageFontSizeDataTable.SetFontSize_Bold
			(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("Fcb021"));
		_explainText = LanguageFontSizeDataTable.SetFontSize_Bold
					(FontSizeType.Small_A, BlSingleton<StringDataTable>.Instance.Get("Fcb015"));
	}

	public override void LoadFriendList ()
	{
        // When not logged in, neither list changes and m_finishCallback is not invoked.
        if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn()) {

			for (int i = 0, loop = BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.ListCount(); i < loop; i++) {
				SocialReceiveSaveDataRecord record = BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.Get(i);

				// 선물을 되돌려주지 않았고, 받은 상대방이 선물을 받은 상대방이 아니고, 보낸 선물 상대방도 아닌 경우만 - 리스트에 추가
				string url = "https://graph.facebook.com/" + record.userId + "/picture?width=64&height=64";
				// The m_selectedUser check also skips a second record from the same sender, so
				// each sender yields at most one row per pass.
				if (record.bReturned == false && m_selectedUser.Contains(record.userId) == false &&
					BlSingleton<SocialSaveDataManager>.Instance.socialSendData.IsRecordedUserExist(record.userId) == false) {
					TZFacebookProfile profile = new TZFacebookProfile(record.userId, record.userFirstName, record.userLastName, new TZFacebookProfile.PictureInfo(64, 64, false, url));
					// Every row starts selected and its id enters m_selectedUser, so by default
					// every listed sender gets the return gift.
					profile.Selected = true;
					m_friendList.Add(profile);
					m_selectedUser.Add(profile.Id);
				}
			}

			if( m_finishCallback != null ) 
				m_finishCallback();
		}
	}

	public override void OnSendButtonClicked()
	{
		// Without login or with nothing selected, no request is sent and the Fcb013 popup is shown
		// with no callback.
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn () == true &&
			m_selectedUser.Count > 0) {
			BlSingleton<TZFacebookManager>.Instance.SendGift("Zap Zombies Gift!", "Gift", m_selectedUser, OnSendGiftCallback);
		}else{
			OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb013"), null);
		}
	}

	public void OnSendGiftCallback(IAppRequestResult result)
	{		
		// Only a reply that is neither cancelled nor in error counts as sent.
		if (!result.Cancelled && result.Error == null) {
			TZAnalyticsManager.LogFacebookReturnGift();

			// For each selected id, every received record with that exact user id is flagged
			// bReturned, which makes LoadFriendList leave it out next time.
			for (int i = 0, loop = m_selectedUser.Count; i < loop; i++) {
				for (int j = 0, val = BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.receivedGiftList.Count; j < val; j++) {
					string userId = BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.receivedGiftList[j].userId;

					if (userId.CompareTo(m_selectedUser[i]) == 0) {
						BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.receivedGiftList[j].bReturned = true;
					}
				}
			}

			// Only the success popup carries a callback, which closes the social popup through the
			// layer.
			OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb011"), m_layer.OnCloseSocialPopup);
			// 보내기가 완료 되었습니다 - 팝업 표시
		} else {
			// The error and cancel branches show the same Fcb012 message.
			if (result.Error != null) {
				
				OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb012"), null);

			} else {
				// Cancel - 보내지 않았습니다. 라는 팝업 표시.
				OnSendPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb012"), null);
			}
		}
		// Runs after success, error and cancel alike.
		ClearSendList ();
	}

	public void LoadFriendGiftList()
	{
		BlSingleton<TZFacebookManager>.Instance.GetGift(OnGetGiftCallback);
	}

	private void OnGetGiftCallback(IGraphResult result)
	{
		// JSON 데이터인 raw result 를 분석해서 원하는 정보를 뽑아온다.
		// requestId, sendDate, userId 를 알아내서 SocialReceiveSaveDataRecord 레코드객체를 생성해준다. (GC 는 어쩔 수 없다..)..
		// 이를 SocialReceiveSaveDataManager 객체에 추가하여, 전체 보유량 체크 및 친구 선물 여부 체크 (이미 콜렉션에 있을 때, 추가하지 않도록) 해준다
        bool bSuccess = false;

        object obj;
        // Without a "data" key nothing is stored or saved, and bSuccess stays false, so
        // m_finishGiftCallback runs right away.
        if (result.ResultDictionary.TryGetValue("data", out obj))
        {

            List<SocialReceiveSaveDataRecord> list = new List<SocialReceiveSaveDataRecord>();

            List<object> friendsList = (List<object>)obj;
            int loop = friendsList.Count;
            for (int i = 0; i < loop; ++i)
            {
                Dictionary<string, object> giftProperty = (Dictionary<string, object>)friendsList[i];
                object senderPropertyObject;
                Dictionary<string, object> senderProperty;
                SocialReceiveSaveDataRecord record = new SocialReceiveSaveDataRecord();
                record.Initialize();

                // An entry that lacks from, id, created_time or the sender's id is skipped and is
                // not deleted.
                if (!giftProperty.TryGetValue("from", out senderPropertyObject))
                    continue;
                senderProperty = (Dictionary<string, object>)senderPropertyObject;

                if (!giftProperty.TryGetValue("id", out senderPropertyObject))
                    continue;
                record.requestId = (string)senderPropertyObject;
                if (!giftProperty.TryGetValue("created_time", out senderPropertyObject))
                    continue;
                // The send time is kept in UTC.
                record.sentDate = System.DateTime.Parse((string)senderPropertyObject).ToUniversalTime();

                if (!senderProperty.TryGetValue("id", out senderPropertyObject))
                    continue;
                record.userId = (string)senderPropertyObject;


                list.Add(record);

                // Deletion is requested with no callback for every fully parsed entry, before the
                // ten-record cap below is applied.
                BlSingleton<TZFacebookManager>.Instance.DeleteGift(record.requestId, null);
            }

			List<string> userIdList = new List<string>();

            loop = list.Count;
            for (int i = 0; i < loop; i++)
            {
                // A record is kept only while fewer than 10 are stored and AddRecord accepts it;
                // for example, with 8 stored and 4 new entries, the first two are kept and the
                // other two are dropped.
                if (BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.ListCount() < 10 &&
                    BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.AddRecord(list[i]))
                {
                    TZAnalyticsManager.LogFacebookReceiveGift();
					m_receivedFriendsCount ++;
					userIdList.Add(list[i].userId);
                }
            }

			if( userIdList.Count > 0 )
				bSuccess = true;

			// One name lookup is made for each newly stored record, and each reply lowers
			// m_receivedFriendsCount.
			for (int i = 0; i < m_receivedFriendsCount; i ++) {
				BlSingleton<TZFacebookManager>.Instance.GetUserName(userIdList[i], OnGetSenderNameCallback);
			}

            // Saves the records now, before any names arrive; the last name reply saves again.
            BlSingleton<SocialSaveDataManager>.Instance.FileSave();// - 로컬로 저장

        }

        // 데이터가 들어오지 않았을 때 처리 
        if(!bSuccess && m_finishGiftCallback != null)
            m_finishGiftCallback();
    }

	/// <summary>
	/// Names are written only when id, first_name and last_name are all present and a stored record
	/// with that id exists. The counter drops anyway, so a failed lookup still counts toward
	/// completion. For example, with three senders stored the counter goes 3, 2, 1, 0, and only the
	/// third reply fires the finish callback and the save.
	/// </summary>
	void OnGetSenderNameCallback(IGraphResult result)
	{
		string userId = string.Empty;

		object otherobj;
		if ( result.ResultDictionary.TryGetValue("id", out otherobj) ){
			userId = (string)otherobj;

			if (result.ResultDictionary.TryGetValue("first_name", out otherobj)) {
				string tempFirstName = (string)otherobj;
				if (result.ResultDictionary.TryGetValue("last_name", out otherobj))
				{
					string tempLastName = (string)otherobj;

					SocialReceiveSaveDataRecord record = BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.Get( userId );
					if( record != null ) {
						record.userFirstName = tempFirstName;
						record.userLastName = tempLastName;
					}
				}
			}
		}

		m_receivedFriendsCount --;

		// 마지막 친구 데이터까지 모두 변환이 끝나면
		if( m_receivedFriendsCount <= 0 ) {

			if( m_finishGiftCallback != null )
				m_finishGiftCallback();

			BlSingleton<SocialSaveDataManager>.Instance.FileSave();// - 로컬로 저장
		}
	}
}
