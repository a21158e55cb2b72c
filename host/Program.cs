// The host's start: reads commands, one a line, until the input ends, "quit", or Application.Quit.
using System;

public static class Program
{
    public static void Main()
    {
        GameHost host = new GameHost();
        Console.Write(host.Screen());
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(host.Run(line));
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
