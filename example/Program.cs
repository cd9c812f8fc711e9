using System;
using UnityEngine;

/// <summary>dotnet run --project example -- SAVE_FOLDER, then typed lines on standard input.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Example SAVE_FOLDER");
            return 2;
        }
        Player.Start(args[0]);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) Player.Do(line);
        return 0;
    }
}
