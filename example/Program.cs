using System;
using System.Reflection;
using UnityEngine;

// The start: opens the upgrade screen with the StaticVariables given as name=value arguments, then
// runs one command a line from standard input; after the opening and each command, 4 s of game time
// pass and what the screen shows is printed.
UpgradeManager upgrade = Scene.Open(args);
Host.Run(4);
Console.WriteLine(Scene.Describe(upgrade));
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    try
    {
        Scene.Command(upgrade, line);
    }
    catch (TargetInvocationException e)
    {
        Console.WriteLine(e.InnerException);
    }
    Host.Run(4);
    Console.WriteLine(Scene.Describe(upgrade));
}
