/*
 * Abstract base for a social friends popup. Subclasses supply the texts, the type, and the loading
 * and sending of friends. This base keeps each friend's Selected flag in step with the list of
 * selected user IDs, capped at 50. The layer from Initialize and the finish callback are stored
 * for subclasses to use.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIPopupSocialContext
{
    protected List<TZFacebookProfile>   m_friendList    = new List<TZFacebookProfile>();
    protected List<string>              m_selectedUser  = new List<string>();       // 유저 ID

    protected UIPopupSocialLayer        m_layer;
    protected UnityEngine.Events.UnityAction m_finishCallback;
    protected string                    m_nextPage;
    public bool selectAll = false;

    public List<TZFacebookProfile> friendList { get { return m_friendList; } }
    public List<string> selectedUser { get { return m_selectedUser; } }
    public UnityEngine.Events.UnityAction finishCallback { set { m_finishCallback = value; } }

    public abstract UISocialContextType type { get; }
    public abstract string titleName { get; }
    public abstract string buttonName { get; }
    public abstract string explainText { get; }

    public virtual void LoadNextFriendList()            { }
    public abstract void LoadFriendList();
    public abstract void OnSendButtonClicked();

    public virtual void OnFinishClosedAnimation()       { }

    public virtual void Initialize(UIPopupSocialLayer layer)
    {
        m_layer = layer;
    }

    public void OnSelectAllButtonClicked(bool toggle)
    {
        int count = m_friendList.Count;
        for (int i = 0; i < count; ++i)
        {
            TZFacebookProfile profile = m_friendList[i];
            bool temp = profile.Selected;
            profile.Selected = toggle;
            // Each changed profile is stored back into the list, as every edit of Selected in this
            // class does.
            m_friendList[i] = profile;

            if (toggle)
            {
                // Example: starting with nothing selected and 60 friends, the first 50 IDs are
                // added. The 51st friend gets its old Selected flag back, and the loop stops, so
                // later friends are not touched.
                if (m_selectedUser.Count < 50)
                {
                    AddSelectList(profile.Id);
                }

                else
                {
                    profile = m_friendList[i];
                    profile.Selected = temp;
                    m_friendList[i] = profile;
                    break;
                }
            }
            else
            {
                // Turning the toggle off deselects every friend in the list and removes each ID.
                RemoveSelectList(profile.Id);
            }
        }
    }

    protected void OnSendPopup(string context, UnityEngine.Events.UnityAction callback = null)
    {
        var popup = UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb009"), context, BlSingleton<StringDataTable>.Instance.Get("bat007"), callback);
        // Moving the popup to the last sibling draws it above the other children of its parent.
        popup.rectTransform.SetAsLastSibling();
    }

    public bool AddSelectList(string userId)
    {
        bool result = false;

        // Returns true whenever the list is under the cap, even if the ID was already present.
        // False means 50 IDs are already selected and nothing was added.
        if (m_selectedUser.Count < 50)
        {
            m_selectedUser.AddIfDoesNotContain(userId);
            result = true;
        }
        return result;
    }

    public void RemoveSelectList(string userId)
    {
        m_selectedUser.Remove(userId);
    }

    /// <summary>
    /// Empties both lists, while ClearSendList keeps the friends and only unselects them.
    /// </summary>
    public void ClearFriendList()
    {
        m_friendList.Clear();
        m_selectedUser.Clear();
    }

    public void ClearSendList()
    {
        int count = m_friendList.Count;
        for (int i = 0; i < count; ++i)
        {
            TZFacebookProfile profile = m_friendList[i];
            profile.Selected = false;
            m_friendList[i] = profile;
        }
        m_selectedUser.Clear();
    }
}
