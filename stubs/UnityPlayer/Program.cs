// Stand-in for the Unity player: the program's start. It loads the game assemblies, runs every
// [RuntimeInitializeOnLoadMethod] in them as Unity does at start, then steps frames and plays
// Quantum Console's window: each line read from standard input is a command whose result is
// printed, a line ending in '?' prints the suggestions for what is being typed, and the end of
// input ends the program.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using QFSW.QC;
using UnityEngine;

namespace UnityPlayer
{
    public static class Player
    {
        public static Assembly[] LoadGameAssemblies() =>
            Directory.GetFiles(AppContext.BaseDirectory, "Garvedex*.dll")
                .Select(path => Assembly.Load(Path.GetFileNameWithoutExtension(path)))
                .ToArray();

        /// <summary>
        /// Starts the player on the calling thread and runs the first frame.
        /// </summary>
        public static void Boot()
        {
            Engine.InstallMainThreadContext();
            Engine.RunInitializeOnLoadMethods(LoadGameAssemblies());
            Engine.Step();
        }

        public static int Main()
        {
            Boot();
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            while (true)
            {
                QuantumConsole console = QuantumConsole.Instance;
                bool busy = console != null && console.IsBusy;
                if (!busy && lines.TryTake(out string line))
                {
                    if (line.EndsWith('?'))
                    {
                        console?.PrintSuggestions(line[..^1]);
                    }
                    else
                    {
                        console?.InvokeCommand(line);
                    }
                }
                else if (!busy && lines.IsCompleted)
                {
                    break;
                }
                Engine.Step();
                Thread.Sleep(1);
            }
            Engine.Reset();
            Console.Out.Flush();
            return 0;
        }
    }
}
