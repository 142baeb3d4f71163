// Stand-in for the game's own version server (asked at boot for the patch number, the latest client version and
// whether an update is forced). That server cannot be had: this answers that the client is up to date.
using System;

public static class ZapZombiesServer
{
	public static void RequestVersionInfo(string clientVersion, int clientPatchNumber, Action<int, string, bool> onAnswer)
	{
		onAnswer(clientPatchNumber, clientVersion, false);
	}
}
