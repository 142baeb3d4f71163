/*
 * On Awake, shows or hides the item shop's tag once. When the price table reports an event
 * available for the Google market, the ItemShop controller is enabled with the sale-tag image and
 * a scale animation; otherwise it is disabled.
 */
using UnityEngine;

public class GNBTagManager : MonoBehaviour
{
    [SerializeField]
    private UIImageList m_tagImages;

    public GNBTagController[] m_tagControllers;

    private enum ButtonType
    {
        ItemShop
    }

    private enum ImageType
    {
        SaleTag
    }
    
    private void Awake()
    {
        CheckTag_ItemShop();
    }
    
    private void CheckTag_ItemShop()
    {
        bool enable = false;
        // The enum value doubles as an index, so ItemShop (0) picks m_tagControllers[0] and
        // SaleTag (0) picks the first image.
        int type = (int)ButtonType.ItemShop;
        
        enable = BlSingleton<PriceDataTable>.Instance.IsEventAvailable(Market.Google);
        if (enable)
        {
            m_tagControllers[type].SetEnable(true);
            m_tagControllers[type].SetImage(m_tagImages.Images[(int)ImageType.SaleTag]);
            m_tagControllers[type].SetAnimation(GNBTagAnimationType.Scale);
        }
        else
        {
            m_tagControllers[type].SetEnable(false);
        }
    }
}
