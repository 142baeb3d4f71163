/*
 * Spawns a burst of pooled currency icons that all fly to one UI target, optionally randomly
 * rotated and scale-animated; the pool manager supplies them and can disable them all.
 */
using UnityEngine;

public class UIDynamicCurrencyController : MonoBehaviour
{
    public UIDynamicCurrencyPoolManager m_crystalPoolManager;
    public RectTransform m_targetTM;
    public bool IsRotate = false;
    public bool IsScaleAnimation = false;
    public Vector3 StartScale = Vector3.zero;
    public Vector3 EndScale = Vector3.zero;

    public void SpawnDynamicCurrency( double amount, int currencyImageCount, Vector3 startPosition, Vector2 firstRange, Vector2 secondRange )
    {
        // Each icon is passed the full amount, not a share of it; a count of zero or less spawns
        // nothing.
        for( int i = 0; i < currencyImageCount; i++ )
        {
            UIDynamicCurrency currency = m_crystalPoolManager.GetObject();
            currency.gameObject.SetActive( true );

            // The target is read again on every spawn.
            currency.SetDynamicCurrency( amount, m_targetTM.transform.position, startPosition, firstRange, secondRange );

            if( IsRotate )
                currency.RandomRotate();

            if( IsScaleAnimation )
                currency.SetScaleAnimation( StartScale, EndScale );
        }
    }

    public void DisableAll()
    {
        m_crystalPoolManager.DisableAll();
    }
}
