// Stand-in for the Android launcher: starts the app's launcher activity and reads host commands,
// one a line, from standard input until `quit` or the end of the input.
using System;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main()
        {
            var host = new HostSession(Console.Out);
            host.Start();
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                host.Execute(line);
            }
            Environment.Exit(0);
        }
    }
}
