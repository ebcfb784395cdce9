using System;

namespace Host
{
    // dotnet run --project host: starts the game at its "Start" scene and reads one command a line
    // (show [path], click <path>, type <path> <text>, drag <x1> <y1> <x2> <y2>, wait <seconds>, quit).
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameHost host = new GameHost();
            host.Boot();
            Console.Write(host.Execute("show"));
            Prompt();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    break;
                }
                Console.Write(host.Execute(line));
                Prompt();
                if (UnityEngine.Engine.quitRequested)
                {
                    Console.WriteLine("(the game quit)");
                    break;
                }
            }
            host.Stop();
        }

        // "> " at the start of a line: the last command is done and the next one may come.
        static void Prompt()
        {
            Console.Write("> ");
            Console.Out.Flush();
        }
    }
}
