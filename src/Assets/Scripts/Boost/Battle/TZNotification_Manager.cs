/*
 * Schedules local notifications when the app pauses and clears them when it resumes. It also
 * registers or unregisters the device for push according to the saved push setting. Every platform
 * call goes through the TZNotification_Android instance held in m_notification. On pause,
 * RegistLocalNotifications fixes a base time, then each RegistNoti_* helper reads a delay in hours
 * and up to three candidate string indices from SystemDataTable. It picks one text at random from
 * StringDataTable and schedules it under a fixed ID from 1 to 10. A negative delay, or no usable
 * string index, leaves that notification unscheduled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TZNotification_Manager : BlSingleton<TZNotification_Manager>
{
	// 초기화 체크.
	private bool m_bInitialized;

	// Interface.
	TZNotification_Android m_notification = new TZNotification_Android();


	public TZNotification_Manager()
	{
	}

	/// <summary>
	/// Local notifications are scheduled only when pausing with pushState on, and scheduling
	/// happens before the pause is forwarded to m_notification. Resuming, or pausing with push off,
	/// goes to ClearRegistNotification instead.
	/// </summary>
	private void OnApplicationPause( bool pauseState )
	{
		if( pauseState && BlSingleton<GameSaveDataManager>.Instance.gnb_setting.pushState )
		{
			RegistLocalNotifications();

			if( m_notification != null ) { m_notification.OnApplicationPause(); }
		}
		else
		{
			ClearRegistNotification();
		}
	}

	void CreateNotificationClass()
	{
		m_notification = new TZNotification_Android();
	}

	/// <summary>
	/// Runs its work once, because m_bInitialized is set only after the notification object is
	/// initialised and the device is registered or unregistered. If either step throws, the flag
	/// stays false and the next call repeats both steps.
	/// </summary>
	public void Initialize()
	{
		if( m_bInitialized == true )
			return;

		m_notification.Intialize();

		InitializeRegistDevice( BlSingleton<GameSaveDataManager>.Instance.gnb_setting.pushState );


		m_bInitialized = true;
	}

	/// <summary>
	/// Also callable after Initialize to apply a changed push setting: true registers the device,
	/// false unregisters it.
	/// </summary>
	public void InitializeRegistDevice( bool pushState )
	{
		if( pushState )
		{
			RegistDevice();
		}
		else
		{
			UnRegistDevice();
		}
	}

	/// <summary>
	/// Registers a user device to push notification service.
	/// </summary>
	void RegistDevice()
	{
		m_notification.RegistNotification();
	}

	/// <summary>
	/// Unregisters a user device to push notification service.
	/// </summary>
	void UnRegistDevice()
	{
		m_notification.UnRegistNotification();
	}

	void RegistLocalNotifications()
	{
		// ScenePlay에서만
		if( Application.loadedLevelName != "ScenePlay" ) { return; }
		
		// 동작 시작점 설정.
		DateTime currentTime = DateTime.Now;

		// When online, the base time is the stored onlineRunTime plus the seconds played this
		// session, converted to local time; offline it stays the device clock. For example, a run
		// time of 10:00 plus 1800 seconds gives a base of 10:30 before conversion.
		if( BlSingleton<GameSaveDataManager>.Instance.systemInfo.isRunOnline == true )
		{
			// user code side 에서 알고있는 서버 시간으로 구함.
			currentTime = BlSingleton<GameSaveDataManager>.Instance.systemInfo.onlineRunTime;
			currentTime = currentTime.AddSeconds( BlSingleton<GameSaveDataManager>.Instance.systemInfo.totalOnlinePlayThisTime );
			currentTime = currentTime.ToLocalTime( );
		}

		// Notification 객체 생성.
		if( m_notification == null ) { CreateNotificationClass(); }

		// noti1 ... offline enzyme
		RegistNoti_OfflineEnzymeEvent( 1, currentTime, 
			SystemDataTableRecord.Type.LocalNoti2_Time,
			SystemDataTableRecord.Type.LocalNoti2_StringIndex1, SystemDataTableRecord.Type.LocalNoti2_StringIndex2, SystemDataTableRecord.Type.LocalNoti2_StringIndex3 ); // noti1 : LocalNoti2, Offline enzyme noti.

		// noti2 ... offlin enzyme big
		RegistNoti_OfflineEnzymeEvent( 2, currentTime, 
			SystemDataTableRecord.Type.LocalNoti4_Time,
			SystemDataTableRecord.Type.LocalNoti4_StringIndex1, SystemDataTableRecord.Type.LocalNoti4_StringIndex2, SystemDataTableRecord.Type.LocalNoti4_StringIndex3 ); // noti2 : LocalNoti4, Offline enzyme big(60 hour) noti.

		// noti3 ... stage gap small noti
		RegistNoti_GeneralEvent( 3, currentTime, 
			SystemDataTableRecord.Type.LocalNoti1_Time,
			SystemDataTableRecord.Type.LocalNoti1_StringIndex1, SystemDataTableRecord.Type.LocalNoti1_StringIndex2, SystemDataTableRecord.Type.LocalNoti1_StringIndex3 ); // noti3 : LocalNoti1, Stage gap small noti.

		// noti4 ... stage gap big noti
		RegistNoti_GeneralEvent( 4, currentTime, 
			SystemDataTableRecord.Type.LocalNoti3_Time,
			SystemDataTableRecord.Type.LocalNoti3_StringIndex1, SystemDataTableRecord.Type.LocalNoti3_StringIndex2, SystemDataTableRecord.Type.LocalNoti3_StringIndex3 ); // noti4 : LocalNoti3, Stage gap big noti. ( return user )

		// noti5 ... daily event알림
		RegistNoti_GeneralEvent( 5, currentTime,
			SystemDataTableRecord.Type.LocalNoti5_Time,
			SystemDataTableRecord.Type.LocalNoti5_StringIndex1, SystemDataTableRecord.Type.LocalNoti5_StringIndex2, SystemDataTableRecord.Type.LocalNoti5_StringIndex3 ); // noti5

		// noti6 ... and later.
		RegistNoti_GeneralEvent( 6, currentTime,
			SystemDataTableRecord.Type.LocalNoti6_Time,
			SystemDataTableRecord.Type.LocalNoti6_StringIndex1, SystemDataTableRecord.Type.LocalNoti6_StringIndex2, SystemDataTableRecord.Type.LocalNoti6_StringIndex3 ); // noti6
		
		// IDs 7 to 10 follow the same general pattern, each with its own LocalNoti time and
		// string-index entries.
		RegistNoti_GeneralEvent( 7, currentTime,
			SystemDataTableRecord.Type.LocalNoti7_Time,
			SystemDataTableRecord.Type.LocalNoti7_StringIndex1, SystemDataTableRecord.Type.LocalNoti7_StringIndex2, SystemDataTableRecord.Type.LocalNoti7_StringIndex3 ); // noti7

		RegistNoti_GeneralEvent( 8, currentTime,
			SystemDataTableRecord.Type.LocalNoti8_Time,
			SystemDataTableRecord.Type.LocalNoti8_StringIndex1, SystemDataTableRecord.Type.LocalNoti8_StringIndex2, SystemDataTableRecord.Type.LocalNoti8_StringIndex3 ); // noti8

		RegistNoti_GeneralEvent( 9, currentTime,
			SystemDataTableRecord.Type.LocalNoti9_Time,
			SystemDataTableRecord.Type.LocalNoti9_StringIndex1, SystemDataTableRecord.Type.LocalNoti9_StringIndex2, SystemDataTableRecord.Type.LocalNoti9_StringIndex3 ); // noti9

		RegistNoti_GeneralEvent( 10, currentTime,
			SystemDataTableRecord.Type.LocalNoti10_Time,
			SystemDataTableRecord.Type.LocalNoti10_StringIndex1, SystemDataTableRecord.Type.LocalNoti10_StringIndex2, SystemDataTableRecord.Type.LocalNoti10_StringIndex3 ); // noti10
	}

	/// <summary>
	/// Unlike the offline variant, this looks up the text even when the delay is negative;
	/// RegistNoti then drops the notification.
	/// </summary>
	void RegistNoti_GeneralEvent( int notiID, DateTime currentTime, SystemDataTableRecord.Type alertSecondEnum, SystemDataTableRecord.Type systemStringTableEnum1, SystemDataTableRecord.Type systemStringTableEnum2, SystemDataTableRecord.Type systemStringTableEnum3 )
	{
		string context = GetRandomString( systemStringTableEnum1, systemStringTableEnum2, systemStringTableEnum3 );
		double alertSecond = GetSecond( alertSecondEnum );

		RegistNoti( notiID, currentTime, context, alertSecond );
	}

	/// <summary>
	/// Rejects a negative delay before any lookup. It then fills placeholder {0} of the chosen text
	/// with the offline enzyme amount for alertSecond / 60 minutes, printed by
	/// CurrencyHelper.PrintExponentString. For example, a 2-hour delay gives 7200 seconds and
	/// passes 120 to GetOfflineEznyme.
	/// </summary>
	void RegistNoti_OfflineEnzymeEvent( int notiID, DateTime currentTime, SystemDataTableRecord.Type alertSecondEnum, SystemDataTableRecord.Type systemStringTableEnum1, SystemDataTableRecord.Type systemStringTableEnum2, SystemDataTableRecord.Type systemStringTableEnum3 )
	{
		double alertSecond = GetSecond( alertSecondEnum );
		if( alertSecond < 0.0d ) { return; }

		double offlineEnzyme = ApplicationStatusController.GetOfflineEznyme( alertSecond / 60.0d );
		string formatString = GetRandomString( systemStringTableEnum1, systemStringTableEnum2, systemStringTableEnum3 );
		string context = string.Format( formatString, CurrencyHelper.PrintExponentString(offlineEnzyme) );

		RegistNoti( notiID, currentTime, context, alertSecond );
	}

	/// <summary>
	/// Fire time is currentTime plus alertSecond under the given notiID with a fixed title; a base
	/// of 21:00 and 3600 seconds schedules 22:00.
	/// </summary>
	void RegistNoti( int notiID, DateTime currentTime, string context, double alertSecond )
	{
		if( alertSecond < 0.0d || context == null ) { return; }

		// Notification 객체 생성.
		if( m_notification == null ) { CreateNotificationClass(); }

		m_notification.RegistLocalNotification( notiID, "Zap Zombies", context, currentTime.AddSeconds(alertSecond) );
	}

	/// <summary>
	/// Reads three table values as integer string indices and keeps only the non-negative ones, so
	/// a record can offer one, two or three variants. Random.Range with int bounds excludes the
	/// upper bound, so each kept index has an equal chance. The key is "lon" plus the index padded
	/// to three digits, so 7 becomes "lon007". With no kept index it returns null, which RegistNoti
	/// treats as nothing to schedule.
	/// </summary>
	string GetRandomString( SystemDataTableRecord.Type stringIndex1, SystemDataTableRecord.Type stringIndex2, SystemDataTableRecord.Type stringIndex3 )
	{
		List<int> indexList = new List<int>();

		int index = (int)BlSingleton<SystemDataTable>.Instance.Get(stringIndex1).value;
		if( 0 <= index ) { indexList.Add( index ); }

		index = (int)BlSingleton<SystemDataTable>.Instance.Get(stringIndex2).value;
		if( 0 <= index ) { indexList.Add( index ); }

		index = (int)BlSingleton<SystemDataTable>.Instance.Get(stringIndex3).value;
		if( 0 <= index ) { indexList.Add( index ); }

		if( indexList.Count == 0 ) { return null; }

		// random index.
		int randomIndex = UnityEngine.Random.Range( 0, indexList.Count );

		return BlSingleton<StringDataTable>.Instance.Get( string.Format("lon{0:000}", indexList[randomIndex]) );
	}

	/// <summary>
	/// Table values are hours. Any negative value means disabled and is normalised to -1, which
	/// RegistNoti and the offline helper reject. For example, 2.5 hours returns 9000 seconds.
	/// </summary>
	double GetSecond( SystemDataTableRecord.Type alertSecondEnum )
	{
		var tableRecord = BlSingleton<SystemDataTable>.Instance.Get(alertSecondEnum);
		double hour = tableRecord.value;

		if( hour < 0.0d ) { return -1.0d; }

		// hour to second
		hour = hour * 3600.0d;

		return hour;
	}

	void ClearRegistNotification()
	{
		m_notification.ClearRegistNotification();
	}
}
