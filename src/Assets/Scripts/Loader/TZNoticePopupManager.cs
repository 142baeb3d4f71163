/*
 * Shows stored notice popups one at a time from a coroutine and queues shop-type notices in a
 * separate sales list. ShowPopup walks the notice list against network time: it skips notices
 * outside their date window, removes those absent from popupList, and honours the stop-forever and
 * stop-today flags. Remaining notices go to CreatePopup, which either opens a one-button image
 * popup and waits until OnClickedConfirm clears bPopup, or adds the notice to salePopupList.
 * Afterwards popupList is cleared and set to null, old notices are arranged and the notice data is
 * saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TZNoticePopupManager
{
    /// <summary>
    /// True while a popup is open; ShowPopup waits on it. Both create methods set it, and only
    /// OnClickedConfirm clears it.
    /// </summary>
    private bool bPopup;

    /// <summary>
    /// Static copy of the last CheckBattleScenePopupEnable result.
    /// </summary>
    public static bool enableShowPopup = false;

    public IEnumerator ShowPopup()
    {
        List<NoticeSaveDataRecord> noticeList = BlSingleton<NoticeSaveDataManager>.Instance.noticeData.noticeList;
        // One timestamp is used for the whole pass.
        DateTime now = TZNetworkTime.currentTime;
        for (int i = 0; i < noticeList.Count; i += 1)
        {
            NoticeSaveDataRecord notice = noticeList[i];

            // A notice outside its date window stays in the list but is skipped for this pass, one
            // frame later.
            if (notice.startDate > now || notice.endDate < now)
            {
                yield return null;
                continue;
            }
            if (BlSingleton<NoticeSaveDataManager>.Instance.noticeData.popupList.Contains(notice.noticeName) == false)
            {
                yield return null;
                // Removal shifts later entries down, so i is stepped back to revisit the same
                // index next iteration.
                noticeList.Remove(notice);
                i -= 1;
                continue;
            }
            //다시보지 않기 확인
            if (notice.stopShowForever)
            {
                // No yield here, so the next notice is checked in the same frame.
                continue;
            }
            //오늘은 다시 보지 않기 확인
            if (notice.stopShowToday)
            {
                // Compares only the day of the year: a stop clicked on a given date also matches
                // that same date in another year.
                if (now.DayOfYear == notice.stopTodayClickDate.DayOfYear)
                {
                    yield return null;
                    continue;
                }
                else
                {
                    // On a later day the flag is cleared so the notice shows again.
                    notice.stopShowToday = false;
                }
            }

            CreatePopup(notice);
            // GotoShop notices never set bPopup, so this loop exits at once for them.
            while (bPopup)
            {
                yield return null;
            }
        }

        //모두 보여준 리스트는 비워준다.
        BlSingleton<NoticeSaveDataManager>.Instance.noticeData.popupList.Clear();
        BlSingleton<NoticeSaveDataManager>.Instance.noticeData.popupList = null;

        // Arranges old notices and persists this pass's changes, including removed notices and
        // cleared stop-today flags.
        BlSingleton<NoticeSaveDataManager>.Instance.noticeData.ArrangeOldNotice();
        BlSingleton<NoticeSaveDataManager>.Instance.FileSave();
    }

    /// <summary>
    /// True when the Lab guide tutorial is complete or at least one implant awakening has been
    /// recorded; the result is also stored in the static field.
    /// </summary>
    public bool CheckBattleScenePopupEnable() {


        if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideGNB_Lab) ||
            BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0)
        {
            enableShowPopup = true;
        }
        else
        {
            enableShowPopup = false;
        }


        return enableShowPopup;
    }

    /// <summary>
    /// Popup size does not change the routing: GotoShop notices are queued and every other button
    /// type gets a general popup.
    /// </summary>
    void CreatePopup(NoticeSaveDataRecord notice)
    {
        if (notice.popupType == NoticeSaveDataRecord.PopupSize.Big)
        {
            if (notice.buttonType == NoticeSaveDataRecord.ButtonType.Confirm)
            {
                CreateGenneralPopup(notice);
            }
            else if (notice.buttonType == NoticeSaveDataRecord.ButtonType.GotoShop)
            {
                AddSalesPopupList(notice);
            }
            else
            {
                CreateGenneralPopup(notice);
            }            
        }
        else if (notice.popupType == NoticeSaveDataRecord.PopupSize.Small)
        {
            if (notice.buttonType == NoticeSaveDataRecord.ButtonType.Confirm)
            {
                CreateGenneralPopup(notice);
            }
            else if (notice.buttonType == NoticeSaveDataRecord.ButtonType.GotoShop)
            {
                AddSalesPopupList(notice);
            }
            else
            {
                CreateGenneralPopup(notice);
            }
        }
    }

    Sprite CreateSprite(string imageFilePath)
    {
        // LoadImage resizes this 1x1 texture to the decoded image, and the sprite then covers the
        // whole image with a centred pivot.
        Texture2D textureData = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        textureData.LoadImage(BlFileManager.Load(imageFilePath));

        return Sprite.Create(textureData, new Rect(0f, 0f, textureData.width, textureData.height), new Vector2(0.5f, 0.5f));
    }

    void CreateGenneralPopup(NoticeSaveDataRecord notice)
    {
        Sprite bannerSprite = CreateSprite(BlSingleton<NoticeSaveDataManager>.Instance.noticeData.GetImageFilePath(notice.noticeName));
        bPopup = true;

        // The confirm button clears bPopup, which resumes ShowPopup.
        UIPopupManager.CreateOneButtonImagePopup("Notice", bannerSprite, BlSingleton<StringDataTable>.Instance.Get("bat007"), OnClickedConfirm);
    }

    public void CreateSalesPopup(NoticeSaveDataRecord notice)
    {
        Sprite bannerSprite = CreateSprite(BlSingleton<NoticeSaveDataManager>.Instance.noticeData.GetImageFilePath(notice.noticeName));
        bPopup = true;

        // Close has a null callback; the shop button opens the market and sets the item shop
        // layer's forced offset.
        UIPopupManager.CreateTwoButtonImagePopup("Sales", bannerSprite, "Close", "Go to Shop", null, OnItemShopButtonClicked);
    }

    void AddSalesPopupList(NoticeSaveDataRecord notice) {

        // Queued rather than shown, so ShowPopup does not wait on it.
        BlSingleton<NoticeSaveDataManager>.Instance.noticeData.salePopupList.Add(notice);
    }


    public void OnClickedConfirm()
    {
        bPopup = false;
    }

    public void OnItemShopButtonClicked()
    {
        BlSingleton<UILayerController>.Instance.GNBController.OnMarketClicked();
        ((UIItemShopLayer)BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.ItemShop)).SetForceOffsetPosition();
    }
}
