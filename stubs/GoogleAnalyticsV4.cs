// Stand-in for the Google Analytics plug-in: LogScreen prints the screen name; nothing is sent.
using System;

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogScreen(string title) => Console.WriteLine("Analytics screen: " + title);
}
