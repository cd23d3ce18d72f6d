using System;
using UnityEngine;

/// <summary>
/// The start: plays the host's part (boot scene, frames, the launcher's OpenAr) for one exhibit key.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: dotnet run --project example -- <key>");
            return 1;
        }
        EngineLoop.Reset();
        Console.WriteLine("exhibit " + args[0] + " -> id " + StartUp.GetArId(args[0]));
        return 0;
    }
}
