/*
 * Describes one notice: its name, the date window it shows in, popup size, button type,
 * stop-showing flags and time, a show counter and context text. It is stored as a versioned stream
 * in which each version appends fields. ReadFrom applies the reader for each step from 1 to the
 * stored version in turn, so version 2 data reads the version 1 fields and then noticeContext. The
 * enums are stored as ints.
 */
using System;

public class NoticeSaveDataRecord : BlMemoryStreamHandler, INoticeSaveDataInterface
{
	public enum ButtonType : int
	{
		/// <summary>
		/// The values are fixed and written to the stream as ints. Changing them would change how
		/// saved notices decode.
		/// </summary>
		Confirm = 0,
		StopShowToday = 1,
		StopShowForever = 2,
		GotoShop = 3,
	}

	public enum PopupSize
	{
		Big,
		Small
	}

	private const int latestVersion = 2;

	private int version;

	public string noticeName;

	public DateTime startDate;

	public DateTime endDate;

	public PopupSize popupType;

	public ButtonType buttonType;

	public bool stopShowToday;

	public DateTime stopTodayClickDate;

	public bool stopShowForever;

	public int noticeShowCount;

	public string noticeContext;

	public void Initialize()
	{
		version = latestVersion;
		noticeName = string.Empty;
		// Both stop flags start true. The three DateTime fields are left at default(DateTime).
		stopShowToday = true;
		stopShowForever = true;
		noticeShowCount = 0;
		noticeContext = string.Empty;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write(noticeName);
		destination.Write(startDate.ToBinary());
		destination.Write(endDate.ToBinary());
		destination.Write((int)popupType);
		destination.Write((int)buttonType);
		destination.Write(stopShowToday);
		destination.Write(stopTodayClickDate.ToBinary());
		destination.Write(stopShowForever);
		destination.Write(noticeShowCount);
		destination.Write(noticeContext);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		// Unlike the other save classes, ReadFrom does not call Initialize first. A version 1
		// record therefore leaves noticeContext at whatever the object already held.
		version = source.ReadInt();
		for (int i = 1; i <= version; i++)
		{
			// Step 1 reads the original fields and step 2 reads noticeContext. Their order matches
			// WriteTo.
			switch (i)
			{
			case 1:
				Version1Read(source);
				break;
			case 2:
				Version2Read(source);
				break;
			}
		}
		version = latestVersion;
		return true;
	}

	private void Version1Read(BlMemoryStream source)
	{
		noticeName = source.ReadString();
		startDate = DateTime.FromBinary(source.ReadInt64());
		endDate = DateTime.FromBinary(source.ReadInt64());
		// The raw int is cast with no range check. The order follows WriteTo: popup size first,
		// then button type.
		popupType = (PopupSize)source.ReadInt();
		buttonType = (ButtonType)source.ReadInt();
		stopShowToday = source.ReadBool();
		stopTodayClickDate = DateTime.FromBinary(source.ReadInt64());
		stopShowForever = source.ReadBool();
		noticeShowCount = source.ReadInt();
	}

	private void Version2Read(BlMemoryStream source)
	{
		noticeContext = source.ReadString();
	}

	public void Release()
	{
	}
}
