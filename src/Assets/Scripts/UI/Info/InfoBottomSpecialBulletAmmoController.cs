/*
 * Every frame, shows the saved ammo count in the panel, formatted with an exponent mark and
 * lowercased.
 */
using UnityEngine;

public class InfoBottomSpecialBulletAmmoController : MonoBehaviour
{
    private BlUISpriteStringPanel panel;

    void Start() {
        panel = GetComponent<BlUISpriteStringPanel>();
    }

    void Update() {
        string val = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(BlSingleton<GameSaveDataManager>.Instance.resource.ammo);
        panel.data = val.ToLower();
    }
}
