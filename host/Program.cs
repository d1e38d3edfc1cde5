using System;

/// <summary>
/// Starts the game and reads a player's commands from standard input, one a line, until quit
/// or the end of input: wait S, tap NAME, drag FROM TO, select NAME N, key KEY, show [NAME], quit.
/// Options: --save FILE (saved data, default game.save.json), --seed N, --receipt-url URL.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string save = "game.save.json";
        int seed = Environment.TickCount;
        string receiptUrl = "http://127.0.0.1:8801/receipt";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--save": save = args[i + 1]; break;
                case "--seed": seed = int.Parse(args[i + 1]); break;
                case "--receipt-url": receiptUrl = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }

        Session session = new Session(save, seed, receiptUrl);
        Console.Write(session.TakeOutput());
        string line;
        while (!session.Ended && (line = Console.ReadLine()) != null)
        {
            Console.Write(session.Do(line));
        }
        Console.Write(session.Do("quit"));
        return 0;
    }
}
