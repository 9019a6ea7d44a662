using System;

/// <summary>The start: plays the role of the Unity player, one command a line from standard input.</summary>
public static class Program
{
    public static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null) Host.Run(line);
    }
}
