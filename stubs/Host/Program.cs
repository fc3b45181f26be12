// The start: stands in for the Android device that launches PriteVel. It gives the app its own
// data folder (the first argument, else ./pritevel-data), points the app's servers at this machine
// (PRITEVEL_SERVERS, else http://localhost:5080), launches MainActivity and prints what the device
// shows: toasts, popups, opened links and shared text. A line "back" is the back key; it ends
// when the app closes or input ends.
using System;
using System.IO;
using PriteVel.Classes;
using PriteVel.Droid;

var activity = AndroidDevice.Launch(args.Length > 0 ? args[0] : "pritevel-data",
    Environment.GetEnvironmentVariable("PRITEVEL_SERVERS") ?? "http://localhost:5080");
Console.WriteLine("Type back for the back key.");
string line;
while (!activity.IsFinishing && (line = Console.ReadLine()) != null)
{
    if (line.Trim() == "back")
        activity.OnBackPressed();
}

public static class AndroidDevice
{
    public static MainActivity Launch(string dataFolder, string servers)
    {
        // The app's own folder: MyDocuments resolves to HOME/Documents, as it does to the app's
        // files folder on a device.
        dataFolder = Path.GetFullPath(dataFolder);
        Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
        Environment.SetEnvironmentVariable("HOME", dataFolder);
        Globals.StoreServer = servers;
        Globals.FeedbackServer = servers;

        var activity = new MainActivity();
        activity.PerformCreate(null);
        return activity;
    }
}
