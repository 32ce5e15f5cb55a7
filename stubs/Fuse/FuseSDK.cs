// Stand-in for the Fuse ad SDK (FuseSDK, FuseMisc.FuseError): configuration and ad zones kept in memory; an ad closes at once.
using System;
using System.Collections.Generic;
using FuseMisc;

namespace FuseMisc {
	public enum FuseError { NONE = 0, NOT_CONNECTED, REQUEST_FAILED }
}

public static class FuseSDK {
	public static event Action SessionStartReceived;
	public static event Action GameConfigurationReceived;
	public static event Action AdWillClose;
	public static event Action<bool, FuseError> AdAvailabilityResponse;
	public static Dictionary<string, string> gameConfiguration = new Dictionary<string, string>();
	public static HashSet<string> availableZones = new HashSet<string>();
	public static int adsShown;

	public static void StartSession() {
		if (SessionStartReceived != null) SessionStartReceived();
		if (GameConfigurationReceived != null) GameConfigurationReceived();
	}

	public static string GetGameConfigurationValue(string key) {
		string value;
		return gameConfiguration.TryGetValue(key, out value) ? value : null;
	}

	public static bool IsAdAvailableForZoneID(string zoneId) {
		return availableZones.Contains(zoneId);
	}

	/// <summary>
	/// Here every zone becomes available at once with a success response; the real SDK fetches the
	/// ad over the network and can fail.
	/// </summary>
	public static void PreloadAdForZoneID(string zoneId) {
		availableZones.Add(zoneId);
		if (AdAvailabilityResponse != null) AdAvailabilityResponse(true, FuseError.NONE);
	}

	public static void ShowAdForZoneID(string zoneId, Dictionary<string, string> options) {
		if (!availableZones.Remove(zoneId)) { return; }
		adsShown++;
		if (AdWillClose != null) AdWillClose();
	}
}
