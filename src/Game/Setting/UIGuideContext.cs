/*
 * A settings context that adds nothing to UISettingInterface.
 */
using UnityEngine;

public class UIGuideContext : UISettingInterface
{
}
