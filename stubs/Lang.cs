// Stand-in for the localization helper (Lang): takes the language from the system's UI culture and prints it.
using System;
using System.Globalization;

public static class Lang {
	public static void InitializeLocalization() {
		Console.WriteLine("lang: " + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
	}
}
