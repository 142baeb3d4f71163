using UnityEngine;

//
// BackGroundButton 는
// 말 그대로 UILayer에 붙어있는 Image의 배경버튼이다.
// 다른쪽을 찍으면 꺼지게 만들어짐.
public class UILayerBackgroundButton : MonoBehaviour {
    
    /// <summary>
    /// Closes whichever layer the controller holds as current, and is ignored while the tutorial
    /// disallows Etc actions.
    /// </summary>
    public void CloseOpenedGNBLayer()
    {
        if( !BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc) )
        {
            return;
        }
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close();
    }
}
