// Prints the category names and the icon entry of an EEP INF file:
// dotnet run --project example -- PATH/TO/FILE.inf DE   (or EN)
using System;
using MyFunc;

// args[0] is the INF path and args[1] the language; anything but DE reads English names.
var Manager = new IniFileManager();
foreach (string Name in Manager.INF_Lesen(args[0], args[1]))
	Console.WriteLine(Name);
Console.WriteLine("Icon: " + Manager.INF_Icon_Lesen(args[0], ""));
