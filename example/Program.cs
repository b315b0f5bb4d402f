using System;
using UnityEngine;

/// <summary>
/// Opens the shop scene (2D with the argument 2d), then plays the player's actions from standard
/// input, one a line, and prints the screen after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        ShopScene shop = new ShopScene(args.Length > 0 && args[0] == "2d");
        Engine.Frame();
        Console.WriteLine(shop.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line);
                Console.WriteLine(shop.Do(line));
            }
        }
    }
}
