using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Parse Test Script
/// </summary>
/// <remarks>
/// Parse Script for Test
/// </remarks>
public class ParseFactoryManager : MonoBehaviour, BlParseEventHandler
{
   public void ParseEventHandlerInitialized()
   {
   }

   public void ParseEventHandlerErrorOccured(List<BlParseError> errorList)
   {
   }

   public void ParseEventHandlerFindingCompleted(List<BlParseObject> parseObjectList)
   {
   }
}
