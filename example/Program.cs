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
        string screen = Scenes.Play(args[0], args.Skip(1).ToArray());
        Console.WriteLine("==== screen ====");
        Console.WriteLine(screen);
    }
}
