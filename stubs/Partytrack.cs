// Stand-in for the Partytrack install-tracking SDK: nothing is tracked; the call prints one line.
using System;

public static class Partytrack {
	public static void start(int appId, string appKey) {
		Console.WriteLine("partytrack: start " + appId);
	}
}
