// A plain stand-in for the game server, which is not rebuilt here: it listens on this machine
// (127.0.0.1, a free port), takes the game's connection and queues each command line that it gets
// for its reader. It answers nothing.
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

internal class GameServer
{
    public readonly BlockingCollection<string> Commands = new BlockingCollection<string>();

    public readonly int Port;

    private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

    public GameServer()
    {
        _listener.Start();
        Port = ((IPEndPoint) _listener.LocalEndpoint).Port;
        new Thread(Listen) {IsBackground = true}.Start();
    }

    private void Listen()
    {
        var reader = new StreamReader(_listener.AcceptTcpClient().GetStream());
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            Commands.Add(line);
        }
    }
}
