using UnityEngine;

// 현재 UILayerMemoryStreamManager는 레벨 엔터 & 나가기때 현재 떠있는 UI에 MemoryStream을 넘겨줘서
// 레벨이 넘어갈 때 폐기되는 데이터들을 MemoryStream을 통해 안전하게 넘겨받기 위함이다.
public class UILayerMemoryStreamManager : BlSingleton<UILayerMemoryStreamManager>
{

    BlMemoryStream m_memoryStream = new BlMemoryStream();

    public void OnLevelEnter()
    {
        UILayer layer = BlSingleton<UILayerController>.Instance.CurrentLayer;
        if( layer == null )
        {
            return;
        }

        layer.OnLevelEnter( m_memoryStream );
    }

    public void OnLevelExit()
    {
        UILayer layer = BlSingleton<UILayerController>.Instance.CurrentLayer;
        if( layer == null )
        {
            return;
        }

        layer.OnLevelExit( m_memoryStream );
    }
}
