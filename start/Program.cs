// The start program: plays the host's part. It makes the first scene and runs the frame loop,
// reading a script of keys, clicks, typing, waits and screen dumps from standard input.
//   dotnet run --project start < script.txt            the game
//   dotnet run --project start -- UIAppearanceEditor    one form instead of the game
using System;

namespace Fenratro.Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            return ScriptRunner.Run(Console.In, Console.Out, args.Length > 0 ? args[0] : null);
        }
    }
}
