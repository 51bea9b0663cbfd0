/*
 * Stamps each message with the current local time and prints it to the console. It also copies the
 * message to the debug window when that is open, and to the error log when logging is on.
 */
using System;
using Garlevex;

namespace DMS_Server.Klassen;

public static class DMS_Functions
{
    public static void AddMessage(string MessageText)

    {
        var NewDate = DateTime.Now;

        if (MainVars.SetErrorLog && StrContains(MessageText, "Error;Fehler")) MyFunctions.WriteErrorLog(NewDate + " " + MessageText);
        if (MainVars.DebugFormOpen) FrmDebugScreen.Instance.AppendMessage(NewDate + " " + MessageText);
        Console.WriteLine(NewDate + " " + MessageText);
    }

   
    public static bool StrContains(string Value, string SearchValue)
    {
        var RetValue = false;
        var Values = SearchValue.Split(';');

        foreach (var value in Values)
        {
            // Case-insensitive substring test; the first term found ends the loop with a true
            // result.
            RetValue = Value.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;

            if (RetValue) break;
        }

        return RetValue;
    }
}
