/*
 * Layer button that adds one public Image field, audioOffImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheckBoxWithSubImage : UILayerButton
{
	public Image audioOffImage;
}
