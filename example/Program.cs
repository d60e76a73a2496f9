using System;

/// <summary>
/// Boots into the lobby, then runs commands from standard input (see ExampleGame.Execute).
/// </summary>
public static class Program
{
    public static void Main()
    {
        ExampleGame.Boot();
        ExampleGame.RunCommands(Console.In, Console.Out);
    }
}
