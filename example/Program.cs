using System;
using System.IO;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;

// Usage: dotnet run --project example -- <database folder> <LANG> <###TAG.KEY>...
Loc.Configure(new DirectoryInfo(args[0]));
Loc.SetLanguage(Enum.Parse<Language>(args[1]));

for (var i = 2; i < args.Length; i++)
{
    Console.WriteLine(new LocalString(args[i]).ToString());
}
