/*
 * Implements TZNotificationInterface with every member left empty, so initialising, registering,
 * clearing or scheduling a local notification through this class does nothing.
 */
using UnityEngine;
using System;

public class TZNotification_iOS : TZNotificationInterface
{
	public TZNotification_iOS(){}

	#region interface

	public void OnApplicationPause() {}
	public void Intialize() {}
	public void ClearRegistNotification() {}
	public void RegistNotification() {}
	public void UnRegistNotification() {}
	public void RegistLocalNotification( int notiID, string titleText, string bodyText, DateTime fireDate ) {}

	#endregion

}
