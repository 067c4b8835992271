using System;

/// <summary>
/// Starts the game, then reads one command a line and prints the status after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Console.WriteLine(Scene.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == string.Empty)
                continue;
            if (!Scene.Do(line))
                return;
            Console.WriteLine(Scene.Status());
        }
    }
}
