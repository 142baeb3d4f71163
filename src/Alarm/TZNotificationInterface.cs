/*
 * Contract for platform notification handling: setup, registering, clearing, unregistering and
 * scheduling local notifications.
 */
using System;

public interface TZNotificationInterface
{
	void OnApplicationPause();
	void Intialize();
	void ClearRegistNotification();
	void RegistNotification();
	void UnRegistNotification();
	void RegistLocalNotification(int notiID, string titleText, string bodyText, DateTime fireDate);
}
