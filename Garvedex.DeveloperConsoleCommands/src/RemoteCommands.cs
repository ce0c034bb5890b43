/*
 * Keeps a target address in a static field and sends console commands to it as UTF-8 text over UDP
 * on App.RemoteCommandPort. SetIP must run before Send, because Send reads the stored address.
 * GetIP shows that address, or an empty string while it is unset.
 */
using System.Net.Sockets;
using System.Text;
using Garvedex.Core.Application;
using Garvedex.Platforms;
using QFSW.QC;
using QFSW.QC.Pooling;
using QFSW.QC.Suggestors.Tags;

namespace Garvedex.DeveloperConsole.Commands
{
    [CommandPrefix("remote.")]
    public static class RemoteCommands
    {
        private static readonly ConcurrentStringBuilderPool _BuilderPool = new();
        private static string _IP = null;

        [Command]
        public static string GetIP()
        {
            var builder = _BuilderPool.GetStringBuilder();
            
            builder.AppendFormat("{0}", _IP ?? string.Empty);

            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string SetIP([Suggestions("192.168.0.120", "192.168.0.130")]string ip)
        {
            _IP = ip;

            return string.Empty;
        }
        
        [Command]
        public static string Send( string command)
        {
            var builder = _BuilderPool.GetStringBuilder();
            
            using var udpClient = new UdpClient();

            var data = Encoding.UTF8.GetBytes(command);
            
            UnityEngine.Debug.Log($"Sending command: \"{command}\"");
            
            // The command goes out to the remote address first and then runs on this console as
            // well, so both ends execute it. The builder stays empty, so the reply is an empty
            // string.
            udpClient.Send(data, data.Length, _IP, App.RemoteCommandPort);
            
            App.DevConsole.InvokeCommand(command);
            return _BuilderPool.ReleaseAndToString(builder);
        }
    }
}
