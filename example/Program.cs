using System;
using System.Linq;

public static class Program
{
    // dotnet run --project example -- SCENE[:LEVEL] [STEP...]
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: SCENE[:LEVEL] [STEP...]   SCENE: menu, lifter, edy, prison, milk");
            return;
        }
        string screen;
        try { screen = Scenes.Play(args[0], args.Skip(1).ToArray()); }
        catch (ArgumentException e)
        {
            // A refused or unknown step ends the run with one line.
            Console.Error.WriteLine(e.Message);
            Environment.ExitCode = 1;
            return;
        }
        Console.WriteLine("==== screen ====");
        Console.WriteLine(screen);
    }
}
