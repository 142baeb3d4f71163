/*
 * Check box button that records its switched state as IsDisable and shows the on sprite when
 * switched.
 */
using UnityEngine;
using UnityEngine.UI;

public class GNBDisableButton : UICheckBoxButton
{
    bool m_disable = true;

    public bool IsDisable { get { return m_disable; } }

    public override void ChangeSwitchSprite(bool bSwitched)
    {
        // The image is found lazily, on the first sprite change.
        if (m_image == null)
        {
            m_image = GetComponent<Image>();
        }

        m_disable = bSwitched;
        if (bSwitched)
        {
            m_image.sprite = m_SwitchOn;
        }
        else
        {
            m_image.sprite = m_SwitchOff;
        }
    }
}
