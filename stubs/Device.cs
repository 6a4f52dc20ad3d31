// Stand-in for the handset helpers (HandheldUtil, SystemUtil): no vibration motor and no Android here.
using System;

public static class HandheldUtil {
	public static void vibrate(long milliseconds) {
		Console.WriteLine("vibrate: " + milliseconds);
	}
}

public static class SystemUtil {
	// Not Android, so there is no API level.
	public static int AndroidAPILevel() {
		return 0;
	}
}
