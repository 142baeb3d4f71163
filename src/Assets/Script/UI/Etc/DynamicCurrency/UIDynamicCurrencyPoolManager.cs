/*
 * Keeps a growable pool of currency image instances parented under this RectTransform. An instance
 * counts as free whenever its GameObject is inactive, so a UIDynamicCurrency deactivating itself
 * returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDynamicCurrencyPoolManager : MonoBehaviour
{
    RectTransform m_rectTransform;

    public GameObject m_crystalPrefab;
    List<UIDynamicCurrency> m_crystalPool = new List<UIDynamicCurrency>();

    public int m_startCount = 10;
    public int MaxCount = 30;

    private void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
        // m_rectTransform is set first because new instances are parented to it.
        AddDynamicCurrency( m_startCount );
    }

    public UIDynamicCurrency GetObject()
    {
        UIDynamicCurrency crystal = null;

        for( int i = 0; i < m_crystalPool.Count; i++ )
        {
            if( false == m_crystalPool[i].gameObject.activeSelf )
            {
                crystal = m_crystalPool[i];
                break;
            }
        }

        // When no inactive instance exists, the pool grows by one; this path does not consult
        // MaxCount.
        if( null == crystal )
        {
            crystal = CreateDynamicCurrency();
        }

        return crystal;
    }

    /// <summary>
    /// The MaxCount check happens once, before the loop. With 25 pooled and a count of 10, all ten
    /// are created, giving 35; with 30 or more, none are.
    /// </summary>
    void AddDynamicCurrency( int count )
    {
        if( m_crystalPool.Count >= MaxCount )
            return;

        for( int i = 0; i < count; i++ )
        {
            CreateDynamicCurrency();
        }
    }

    UIDynamicCurrency CreateDynamicCurrency()
    {
        UIDynamicCurrency currency = GameObject.Instantiate( m_crystalPrefab ).GetComponent<UIDynamicCurrency>();
        currency.transform.SetParent( m_rectTransform, false );
        currency.gameObject.SetActive( false );

        m_crystalPool.Add( currency );

        return currency;
    }

    /// <summary>
    /// Instances deactivated here mid-flight never reach their AddCurrencyData call, which only
    /// runs at the end of a flight.
    /// </summary>
    public void DisableAll()
    {
        for( int i = 0; i < m_crystalPool.Count; i++ )
        {
            if( m_crystalPool[i].gameObject.activeSelf )
                m_crystalPool[i].gameObject.SetActive( false );
        }
    }
}
