/*
 * Picks the canvas scaler's match mode from the screen's height-to-width ratio when the object
 * wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustCanvasSetting : MonoBehaviour
{

   private void Awake()
   {
      {
         var canvasScaler = GetComponent<CanvasScaler>();
         float windowAspect = (float)Screen.height / (float)Screen.width;
         float magicNumber = 1.5f; //Proportion Of A Screen To Change matchWidthOrHeight

         // A screen 1920 high and 1080 wide gives 1.78, which is above 1.5, so it matches width;
         // lower ratios match height.
         if (windowAspect > magicNumber)
         {
            canvasScaler.matchWidthOrHeight = 0;
         }
         else
         {
            canvasScaler.matchWidthOrHeight = 1;
         }
      }
   }
}
