using System;
using System.IO;
using FMOD.Studio;
using FMODUnity;
using QFSW.QC;
using UnityEngine;

namespace Garvedex.Tests
{
    /// <summary>
    /// The game started as the start program starts it, with its persistent data in a fresh
    /// folder, and its console's output captured.
    /// </summary>
    public sealed class Game : IDisposable
    {
        private readonly StringWriter _output = new();

        public Game()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "garvedex-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataPath);
            Engine.Reset();
            UnityPlayer.Player.Boot();
            QuantumConsole.Instance.Output = _output;
        }

        public string DataPath { get; }

        /// <summary>
        /// Types a line into the console and steps frames until its result is in; gives what it
        /// printed.
        /// </summary>
        public string Run(string line)
        {
            _output.GetStringBuilder().Clear();
            if (line.EndsWith('?'))
                QuantumConsole.Instance.PrintSuggestions(line[..^1]);
            else
                QuantumConsole.Instance.InvokeCommand(line);
            Engine.Step();
            Engine.RunUntil(() => !QuantumConsole.Instance.IsBusy);
            return _output.ToString().Replace("\r", "").TrimEnd('\n');
        }

        /// <summary>
        /// Sets a serialised field as the Inspector would.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// The live instances of the FMOD event at the path.
        /// </summary>
        public static EventInstance[] Instances(string path)
        {
            RuntimeManager.GetEventDescription(new EventReference { Path = path }).getInstanceList(out EventInstance[] list);
            return list;
        }

        public void Dispose()
        {
            Engine.Reset();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            try
            {
                Directory.Delete(DataPath, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
