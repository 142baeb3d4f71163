/*
 * Shows one social context at a time (gift, invite or return gift) as a table of friend cells,
 * with a select-all toggle, a selected-count label and a send button. A stack of context types
 * decides what happens when the close animation finishes: the top type is popped and reopened
 * through UIPopupManager, or the object is deactivated when the stack is empty. Initialize pushes
 * its type, OnOpenInvitePopup pushes Invite before closing, and OnCloseSocialPopup pops first so
 * the current type is not reopened. Buttons and cell callbacks forward to the current context,
 * which owns the friend list and the selection.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class UIPopupSocialLayer : UIPopup {
    [SerializeField] Text m_explainText;
    [SerializeField] Text m_selectAllText;
    string m_selectedString;
    [SerializeField] Text m_selectedCountText;
    [SerializeField] UILayerButton m_button;
    [SerializeField] Toggle m_selectAllButton;
    [SerializeField] UIPopupSocialTableUser m_tableUser;

    /// <summary>
    /// Holds context types waiting to be reopened. For example, opening invite from gift makes it
    /// [Gift, Invite], and the close that follows pops Invite to reopen it.
    /// </summary>
    Stack<UISocialContextType> m_popupStack = new Stack<UISocialContextType>();
    UIPopupSocialContext m_currentContext;
    [SerializeField] UILayerButton m_invitePopupButton;
    /// <summary>
    /// While true, the select-all toggle callback is ignored.
    /// </summary>
    bool m_isChangeContext;
    /// <summary>
    /// Only read through IsOpenedByButton; the contexts use it to choose which analytics event to
    /// log.
    /// </summary>
    bool m_bOpenedByButton = true;   // bool - 버튼을 눌러 팝업이 열렸나?

    #region Getter / Setter
    public UIPopupSocialTableUser tableUser{
        get {
            return m_tableUser;
        }
    }
    public UIPopupSocialContext currentContext{
        get {
            return m_currentContext;
        }
    }
    /// <summary>
    /// Returns zero before any context is set.
    /// </summary>
    public int friendListCount {
        get {
            if(m_currentContext == null)
                return 0;

            return m_currentContext.friendList.Count;
        }
    }
    public bool IsOpenedByButton {
        get {
            return m_bOpenedByButton;
        }
    }
    #endregion

    protected override AnimationType OpenAnimationType()
    {
        return AnimationType.Scale;
    }

    protected override AnimationType CloseAnimationType ()
    {
        return AnimationType.Scale;
    }

	protected override void OnFinishClosedAnimation ()
	{
        // Assumes Initialize has already set a context.
        m_currentContext.OnFinishClosedAnimation();

        // 스택에 팝업에 대한 기록이 남아있다면, 해당 팝업을 다시 연다. 그렇지 않다면, 해당 팝업을 닫아준다.
        if ( m_popupStack.Count > 0 ) {
            // The popped type is recreated as a button-opened popup.
            UISocialContextType type = m_popupStack.Pop();
            UIPopupManager.CreateSocialPopup(type, true);
        }else {
            gameObject.SetActive(false);
        }
	}

    #region Unity Callback
    protected override void OnAwake()
    {
        // This replaces the serialized reference with the first UILayerButton found on this object
        // or its children.
        m_button = GetComponentInChildren<UILayerButton>();
    }

    protected override void OnStart()
    {
    }

    private void Update()
    {
        // Escape can be pressed on many frames; the m_bClosing check in OnCloseSocialPopup ignores
        // repeats while closing.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnCloseSocialPopup();
        }
    }
    #endregion

    public void Initialize(UISocialContextType type, bool bOpenedByButton)
    {
		// 초기화 중에는 UI 조작을 막아두도록 한다.
		m_isChangeContext = true;
        // The pushed type is popped again by OnCloseSocialPopup or by the reopen in
        // OnFinishClosedAnimation.
        m_popupStack.Push(type);
		m_bOpenedByButton = bOpenedByButton;

        // The context comes from the shared social controller, so its list and selection survive
        // closing and reopening.
        m_currentContext = GetContextData(type);
        // Context strings exist only after its Initialize, so the text setters below must follow
        // it.
        m_currentContext.Initialize(this);

        // Text set - context
        SetTitleText(m_currentContext.titleName);
        SetButtonText(m_currentContext.buttonName);
        SetExplainText(m_currentContext.explainText);

		m_selectAllText.text = LanguageFontSizeDataTable.SetFontSize_Bold
							(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("Fcb022"));
		m_selectedString = LanguageFontSizeDataTable.SetFontSize_Bold
							(FontSizeType.Small_A, BlSingleton<StringDataTable>.Instance.Get("Fcb023"));

		// If friend info is not loaded yet, the table refresh becomes the load callback. Otherwise
		// the scroll resets to the top and the cached list is redrawn.
		if( BlSingleton<ApplicationStatusController>.Instance.socialController.bLoadedFriendInfo == false ) {
            m_currentContext.finishCallback = m_tableUser.m_table.UpdateCellList;
			m_currentContext.LoadFriendList ();
		} else {
			m_tableUser.m_table.SetForceOffsetPosition( Vector2.zero );
			m_tableUser.m_table.UpdateCellList();
		}

        // Setting isOn fires the toggle's value-changed event when the value changes;
        // m_isChangeContext makes that handler return early.
        m_selectAllButton.isOn = m_currentContext.selectAll;
        UpdateSelectedCount();

		m_isChangeContext = false;
    }

    #region Context Methods
    private UIPopupSocialContext GetContextData(UISocialContextType type)
    {
        UIPopupSocialContext context = null;

        // These defaults (555×500 at the origin) apply to invite and return. Gift uses 555×400,
        // shifted down by 50.
        Vector2 maskSize = new Vector2(555f, 500f);
        Vector3 maskPosition = new Vector3(0f, 0f, 0f);

        switch (type)
        {
            case UISocialContextType.Gift:
                context = BlSingleton<ApplicationStatusController>.Instance.socialController.socialGiftContext;
                // The gift popup shows a button for switching to invite, labelled with the invite
                // title string.
                m_invitePopupButton.gameObject.SetActive(true);
                m_invitePopupButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold
									(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("Fcb016"));

                maskSize = new Vector2(555f, 400f);
                maskPosition = new Vector3(0f, -50f, 0f);
                break;

            case UISocialContextType.Invite:
                context = BlSingleton<ApplicationStatusController>.Instance.socialController.socialInviteContext;
                m_invitePopupButton.gameObject.SetActive(false);
                break;

            case UISocialContextType.Return:
                context = BlSingleton<ApplicationStatusController>.Instance.socialController.socialReturnGiftContext;
                // The return context starts its load here, before the caller runs Initialize on
                // it.
                context.LoadFriendList();
                m_invitePopupButton.gameObject.SetActive(false);
                break;
        }

        m_tableUser.maskLayerSize = maskSize;
        m_tableUser.maskLayerPosition = maskPosition;
        // The mask size and position must be assigned before UpdateMask reads them.
        m_tableUser.m_table.UpdateMask();

        return context;
    }

    private void SetButtonText(string text)
    {
        m_button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A ,text);
    }

    private void SetExplainText(string text)
    {
        m_explainText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A,text);
    }

    // 현재 선택된 User 의 수를 갱신해주는 역할
    public void UpdateSelectedCount(){
        // The count fills the {0} placeholder of the localized format; with 3 selected users, 3 is
        // inserted.
        m_selectedCountText.text = string.Format(m_selectedString, m_currentContext.selectedUser.Count);
    }

    #endregion

    #region Renewal Callback methods
    public void OnSelectButtonClicked(bool toggle) {

		// 컨텍스트가 변경될 때, 체크박스 처리 실패로 문제 발생하는 부분을 방지하기 위함.
		if( m_isChangeContext )
			return;

        // The flag is stored so a later Initialize can restore the toggle, then the context
        // updates its selection, the table redraws and the count updates.
        m_currentContext.selectAll = toggle;
        m_currentContext.OnSelectAllButtonClicked(toggle);
        m_tableUser.m_table.UpdateCellList();
        UpdateSelectedCount();
    }

    public void OnSendButtonClicked() {
        m_currentContext.OnSendButtonClicked();
    }

    // Callback from the cell. Get a callback from its touch event
    public bool AddSelectList(string userId) {
        // Returns the context's answer, which tells the cell whether the user was added.
        return m_currentContext.AddSelectList(userId);
    }
    // Callback from the cell. Get a callback from its touch event
    public void RemoveSelectList(string userId) {
        // Only the first matching ID is removed from the selection.
        m_currentContext.selectedUser.Remove(userId);
    }

    public void OnCloseSocialPopup() {
        // m_bClosing stops a second close, and a second stack pop, while the close animation runs.
        if (!m_bClosing) { 
            if( m_popupStack.Count > 0 )
                m_popupStack.Pop();
            Close();
        }
    }

    public void OnOpenInvitePopup() {
        // Invite is pushed before closing, so the finished close animation reopens the popup as
        // invite.
        m_popupStack.Push(UISocialContextType.Invite);
        Close();
    }
    #endregion
}
