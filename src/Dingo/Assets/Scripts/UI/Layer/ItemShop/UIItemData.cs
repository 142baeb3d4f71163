/*
 * Declares what an item shop entry must provide: its price as an amount plus an exponent, a gem
 * cost, a type, a ticket count, an enabled state and an order. It also requires text built through
 * a caller-supplied StringBuilder, and hooks to refresh, check, use and draw the item on a
 * UIDoubleTextButton.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// 아이템샵 셀 하나의 데이터 (UIItemCellData 가 표시하고 사용한다)
public interface UIItemData
{
    double AmountCurrency { get; set; }
    int ExponentCurrentcy { get; set; }
    int RequireGems { get; }
    ItemShopType itemType { get; }
    int TicketCount { get; }
    bool IsEnable { get; set; }
    int order { get; set; }

    string ItemName(StringBuilder strBuilder);
    string ItemExplain(StringBuilder strBuilder);
    string ItemButtonContextText(StringBuilder strBuilder);
    void RefreshData();
    bool CheckItemUseable();
    bool CheckItemEnable();
    void UseItem();
    void SetItemIconImage(Image iconImage, UIImageList iconList);
    void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button);
    void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition);
    void CheckButtonState(UIDoubleTextButton button);
    void OnApplicationPause(bool pauseState);
}
