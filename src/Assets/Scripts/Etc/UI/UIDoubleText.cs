/*
 * Exposes the first two Text components found on this object or its children. They are fetched in
 * Awake, and fetched again on property access if still unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDoubleText : MonoBehaviour {

    Text m_text = null;
    Text m_secondText = null;

    public Text UIText
    {
        get
        {
            if( m_text == null )
            {
                GetComponentText();
            }
            return m_text;
        }
    }

    public Text UISecondText
    {
        get
        {
            if( m_secondText == null )
            {
                GetComponentText();
            }
            return m_secondText;
        }
    }

	// Use this for initialization
	void Awake () {
        GetComponentText();
	}

    void GetComponentText()
    {
        // The search puts this object's own Text first, and at least two Text components are
        // needed to fill both indices.
        Text [] components = GetComponentsInChildren<Text>();

        m_text = components[0];
        m_secondText = components[1];
    }
}
