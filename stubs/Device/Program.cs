// The phone's front for the device stand-in: starts the app, prints the screen, and takes one
// typed command a line from standard input (see README.md). Options: --proxy URL (the device's
// proxy setting), --data DIR (the device's storage; the app's private data folder is under it).
using System;
using System.IO;
using DeviceStandIn;

string proxy = null, data = Path.Combine(AppContext.BaseDirectory, "data");
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--proxy") proxy = args[i + 1];
    else if (args[i] == "--data") data = args[i + 1];
}
Console.WriteLine(Front.Start(data, proxy));
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim() != "") Console.WriteLine(Front.Run(line.Trim()));
}
