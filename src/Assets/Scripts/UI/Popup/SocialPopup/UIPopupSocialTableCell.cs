/*
 * Drives one row of the social friend table: it shows a profile's names, selection toggle and
 * picture, and writes the selection and the downloaded picture back into the layer's current
 * friend list at the row's index. UpdateInfo rebinds the cell when it is reused, cancels any
 * download still running for the earlier profile, and starts DownloadPicture when the profile has
 * no sprite yet. OnToggleButtonClicked adds or removes the id through the layer and caps the
 * selection at 50.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class UIPopupSocialTableCell : MonoBehaviour {
    // UI - checkbox/userProfilePicture/name/
    public Toggle m_toggleButton;
    public Image m_profilePicture;
    public Text m_firstNameText;
	public Text	m_lastNameText;

    // Information to show on Cell
    TZFacebookProfile m_info;
    /// <summary>
    /// Stays -1 until UpdateInfo sets an index; UpdateInfo copies Selected onto the toggle only
    /// when the index is 0 or more.
    /// </summary>
    int m_cellIndex = -1;

    UIPopupSocialLayer m_layer;
    bool m_bInit; // 팝업 갱신 처리시, 초기화 상황에서는 thumbnail 에 대한 처리를 수행하지 않아야 한다.

    WWW m_pictureURLDownload;

    private void OnDisable()
    {
        // Restores the toggle's scale to one each time the cell is disabled.
        m_toggleButton.transform.localScale = Vector3.one;
    }

	public void UpdateInfo(UIPopupSocialLayer layer, TZFacebookProfile friendInfo, bool forceUpdate, int index)
    {
        // Initialize flag
        m_bInit = true;
        // Read before m_info is replaced, so that the new id can be compared with the profile the
        // cell showed before.
        string prevID = m_info.Id;

        // clone layer pointer
        m_layer = layer;

        // clone information
        m_info = friendInfo;

        // set text
		m_firstNameText.text = m_info.FirstName;
		m_lastNameText.text = m_info.LastName;

        // set cell-index for firends-list access and set next Load
        m_cellIndex = index;
        if(m_cellIndex >= 0)
            m_toggleButton.isOn = m_info.Selected;

        // profile thumnail
        if (m_info.Id.CompareTo(prevID) == 0 && m_info.Picture.sprite != null)
        {
            // Loaded
            m_bInit = false;
            m_profilePicture.sprite = m_info.Picture.sprite;

            return;
        }

        if ( m_info.Id.CompareTo(prevID) != 0 || m_info.Picture.sprite == null)
        {
            // download Cancel!
            StopAllCoroutines();

            if (m_pictureURLDownload != null && !m_pictureURLDownload.isDone)
            {
                m_pictureURLDownload.Dispose();
                m_pictureURLDownload = null;
            }

            if (m_info.Picture.sprite == null)
            {
                // update download
                m_profilePicture.sprite = null;
                StartCoroutine(DownloadPicture(m_info.Picture.Url));
            }
            else
            {
                m_profilePicture.sprite = m_info.Picture.sprite;
            }
        }

        // UN-setting flag
        m_bInit = false;
    }

    IEnumerator DownloadPicture(string url)
    {
        // With an empty URL nothing is downloaded and the picture stays empty.
        if (m_info.Picture.Url.Length > 0)
        {
            Sprite sprite = null;

            if (m_info.Picture.sprite == null)
            {
                m_pictureURLDownload = new WWW(url);
                yield return m_pictureURLDownload;


                Texture2D textureImage = new Texture2D(64, 64, TextureFormat.ARGB32, false);
                m_pictureURLDownload.LoadImageIntoTexture(textureImage);

                // The sprite covers a fixed 64 by 64 area with a centred pivot, the same size the
                // picture URL asks for.
                sprite = Sprite.Create(textureImage, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));

                m_info.Picture.sprite = sprite;
                // Caching the sprite in the friend list lets a later UpdateInfo for this profile
                // take the early return.
                m_layer.currentContext.friendList[m_cellIndex] = m_info;

                m_pictureURLDownload = null;
            }

            m_profilePicture.sprite = m_info.Picture.sprite;
        }
    }

    #region UI Callback
    public void OnToggleButtonClicked(bool toggle)
	{
        bool reverse = true;

        // UpdateInfo sets the toggle while m_bInit is true, and any callback it raises returns
        // here without changing the selection.
        if (m_bInit)
            return;

		bool bContinue = true;
		if( toggle ) {
			// A check is accepted only while fewer than 50 are selected; with 50 already chosen, a
			// 51st check shows the popup and turns the toggle back.
			if( m_layer.currentContext.selectedUser.Count < 50 ) {
                m_layer.AddSelectList(m_info.Id);
				
			} else {
				// 체크 했지만 조건 만족하지 못하는 경우 - 되돌려주어야 한다.
				bContinue = false;

				UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("bat016"), 
                                                     BlSingleton<StringDataTable>.Instance.Get("Fcb024"),
					                                     BlSingleton<StringDataTable>.Instance.Get("bat007"),
					                                     null );	
			}
		} else {
            m_layer.RemoveSelectList(m_info.Id);
		}

        if (bContinue) {
            m_info.Selected = toggle;
            // Storing Selected in the friend list keeps the check when the cell is recycled for
            // another row.
            m_layer.currentContext.friendList[m_cellIndex] = m_info;
            m_layer.UpdateSelectedCount();
        } else { 
            // 체크되지 못한 상황이므로, 역으로 체크 해준다. 체크가 안되어 있었다면, 다시 체크가 되고. 체크가 되어있던 경우에는 다시 체크가 해제되도록 한다
		    m_toggleButton.isOn = (m_toggleButton.isOn == true) ? !reverse : reverse ;
        }
	}

    #endregion
}
