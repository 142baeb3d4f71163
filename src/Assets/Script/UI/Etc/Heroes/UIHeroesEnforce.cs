/*
 * Shows the selected hero's name image and portrait, and forwards hero changes and refresh calls
 * to its weapon and skill upgrade cells.
 */
using UnityEngine;

public class UIHeroesEnforce : MonoBehaviour 
{
    HeroScriptData.Identifier m_heroType;

    UIImageList m_heroesNameLabel;
    UIImageList m_heroesImage;

    UIHeroesEnforceCell m_weaponCell;
    UIHeroesEnforceCell m_skillCell;

    public HeroScriptData.Identifier HeroType { get { return m_heroType; } }

    void Awake()
    {
        // Relies on hierarchy order: the first UIImageList found is the name label and the second
        // is the portrait, so both must come before any image lists inside the cells.
        UIImageList[] imageLists = GetComponentsInChildren<UIImageList>();
        m_heroesNameLabel = imageLists[0];
        m_heroesImage = imageLists[1];

        UIHeroesEnforceCell[] enforceCells = GetComponentsInChildren<UIHeroesEnforceCell>();
        m_weaponCell = enforceCells[0];
        m_skillCell = enforceCells[1];
    }

    public void UpdateInfo()
    {
        m_weaponCell.UpdateInfo();
        m_skillCell.UpdateInfo();
    }

    public void SetHeroType( HeroScriptData.Identifier heroType )
    {
        // Enum value 1 maps to image 0. Values below 1 clamp to 0, and an index of 6 or more falls
        // back to 4.
        int idx = (int)heroType - 1;

        if( idx < 0 )
            idx = 0;
        else if( idx >= 6 )
            idx = 4;

        m_heroType = heroType;
        m_heroesNameLabel.SetImage( idx );
        m_heroesImage.SetImage( idx );
        m_weaponCell.SetHeroType( heroType );
        m_skillCell.SetHeroType( heroType );
    }
}
