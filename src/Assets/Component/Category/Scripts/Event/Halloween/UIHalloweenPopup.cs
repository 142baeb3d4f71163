/*
 * Popup with a title and two buttons that opens and closes with a scale animation and destroys its
 * own GameObject once the close animation ends. The left button gets no handler. The right button
 * opens the market and moves the item shop layer to its forced offset position.
 */
using UnityEngine;

public class UIHalloweenPopup : UIPopupImageTwoButton {
	public UIHalloweenPopup() {
	}
	protected override AnimationType OpenAnimationType() {
		return UIPopup.AnimationType.Scale;
	}

	protected override UIPopup.AnimationType CloseAnimationType() {
		return UIPopup.AnimationType.Scale;
	}

	protected override void OnFinishClosedAnimation() {
		// The popup is destroyed only after the close animation finishes, so closing it is the
		// single way it leaves the scene.
		Destroy(gameObject);
	}

	protected override void OnStart() {
		SetTitleText(BlSingleton<StringDataTable>.Instance.Get("hwp001"));

		// Passing null gives the left button a label but no click handler of its own.
		SetButton(ref m_leftButton, BlSingleton<StringDataTable>.Instance.Get("hwp002"), null);
		SetButton(ref m_rightButton, BlSingleton<StringDataTable>.Instance.Get("hwp003"), OnItemShopButtonClicked);
	}

	//====================================================================================================
	// 이벤트
	//====================================================================================================
	public void OnItemShopButtonClicked() {
		// The market is opened first so that the item shop layer in LayerArray is the active one
		// before it is cast and repositioned.
		BlSingleton<UILayerController>.Instance.GNBController.OnMarketClicked();
		((UIItemShopLayer)BlSingleton<UILayerController>.Instance.LayerArray[(int)UILayerController.GNBLayer.ItemShop]).SetForceOffsetPosition();
	}
}
