using System;
using System.Globalization;
using System.Threading;

/// <summary>
/// The start: boots the game as Unity and the Lua UI layer would, then reads typed commands until the end of input.
/// With --one-level, Game_02_Load's Loading takes the one-level path.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.LoadingOneLevel = Array.IndexOf(args, "--one-level") >= 0;
        GameHost.Boot(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            GameHost.Handle(line);
        }
    }
}
