/*
 * Keeps one pending entry per tutorial event kind, holding the arguments passed when it was
 * registered. Callers check for an entry with Exists, read its arguments with GetValues and clear
 * it with Unregister; a kind can be registered again only after it is cleared.
 */
using System.Collections.Generic;

public class TutorialExtensionGuideEtcUnit_EventBoard : BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>
{
	public enum Event
	{
		ConvertFromVer1ToVer3,
		ClearedBossStage,
		HideRetryButton,
	}
	
	private class Mail
	{
		public TutorialExtensionGuideEtcUnit_EventBoard.Event _event;
		public object[] values;
	}

	private Dictionary<TutorialExtensionGuideEtcUnit_EventBoard.Event, TutorialExtensionGuideEtcUnit_EventBoard.Mail> eventDictionary = new Dictionary<TutorialExtensionGuideEtcUnit_EventBoard.Event, TutorialExtensionGuideEtcUnit_EventBoard.Mail>();

	/// <summary>
	/// The first registration wins: a repeat call for a kind already present keeps the earlier
	/// values and drops the new ones.
	/// </summary>
	public void Register(TutorialExtensionGuideEtcUnit_EventBoard.Event newEvent, params object[] values)
	{
		if (!this.Exists(newEvent))
		{
			TutorialExtensionGuideEtcUnit_EventBoard.Mail mail = new TutorialExtensionGuideEtcUnit_EventBoard.Mail();
			mail._event = newEvent;
			mail.values = values;
			this.eventDictionary.Add(newEvent, mail);
		}
	}

	public void Unregister(TutorialExtensionGuideEtcUnit_EventBoard.Event eventToUnregister)
	{
		if (this.Exists(eventToUnregister))
		{
			this.eventDictionary.Remove(eventToUnregister);
		}
	}

	public bool Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event eventToCheck)
	{
		return this.eventDictionary.ContainsKey(eventToCheck);
	}

	/// <summary>
	/// Null means the event is not registered, while an event registered with no extra arguments
	/// returns an empty array.
	/// </summary>
	public object[] GetValues(TutorialExtensionGuideEtcUnit_EventBoard.Event eventToGet)
	{
		if (this.Exists(eventToGet))
		{
			return this.eventDictionary[eventToGet].values;
		}
		return null;
	}
}
