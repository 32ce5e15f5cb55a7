// Stand-in for Prime31's Windows Phone AdMob plug-in: its four events only (the game never starts it).
using System;

namespace Prime31.WinPhoneAdMob {
	public class WinPhoneAdMob {
		public static event Action dismissingOverlayEvent;
		public static event Action showingOverlayEvent;
		public static event Action interstitialReceivedAdEvent;
		public static event Action<string> interstitialFailedToReceiveAdEvent;
	}
}
