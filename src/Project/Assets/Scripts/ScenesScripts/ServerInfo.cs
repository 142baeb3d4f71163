/*
 * Holds the patch number, the latest version and the forced-update flag in one shared instance.
 * They start from the embedded patch table. InitFromServer is a coroutine that asks the server,
 * overwrites all three values in the reply callback, and ends only after that reply, yielding one
 * frame at a time.
 */
using UnityEngine;
using System.Collections;

public class ServerInfo
{
	static ServerInfo instance;

	public static ServerInfo Instance
	{
		get
		{
			if (instance == null) {
				instance = new ServerInfo ();
			}
			return instance;
		}
	}

	public int PatchNumber { get; private set; }
	public string LatestVersion { get; private set; }
	public bool IsUpdatedNeeded { get; private set; }

	ServerInfo()
	{
		PatchNumber = PatchInfo.EmbededPatchTableNumber;
		LatestVersion = "1.0.5";
		IsUpdatedNeeded = false;
	}

	public IEnumerator InitFromServer()
	{
		bool answered = false;

		ZapZombiesServer.RequestVersionInfo ("1.0.5", PatchInfo.EmbededPatchTableNumber, (patchNumber, latestVersion, forceUpdate) =>
		{
			PatchNumber = patchNumber;
			LatestVersion = latestVersion;
			IsUpdatedNeeded = forceUpdate;
			answered = true;
		});

		while (!answered) {
			yield return null;
		}
	}
}
