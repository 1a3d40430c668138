// The program's start: dotnet run --project host [--debug] [--editor SCENE], then one command a line on standard input.
using System;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            bool debugBuild = false;
            string editorScene = null;
            // Any argument other than --debug, or an --editor with no value after it, prints the
            // usage line and exits with code 2. --editor consumes the next argument as the scene,
            // and if it is repeated, the last one wins.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--debug") debugBuild = true;
                else if (args[i] == "--editor" && i + 1 < args.Length) editorScene = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: dotnet run --project host [--debug] [--editor SCENE]");
                    return 2;
                }
            }

            Session session;
            try
            {
                session = new Session(Session.SettingsFromEnvironment(), debugBuild, editorScene);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!session.Execute(line)) return 0;
            // At end of input a quit command is sent, so running out of input goes through the
            // same command a user could type.
            session.Execute("quit");
            return 0;
        }
    }
}
