using System.IO;
using System.Net.Sockets;
using System.Text.Json;
using SqlAdapter;

/// <summary>
/// The connection to the game server: each command goes as one line, its name, a space and its
/// data as JSON.
/// </summary>
internal class AppServerClient
{
    private readonly StreamWriter _writer;

    public AppServerClient(string host, int port)
    {
        _writer = new StreamWriter(new TcpClient(host, port).GetStream()) {AutoFlush = true};
    }

    public void send(CommandEnum command, object data)
    {
        _writer.WriteLine(command + " " + JsonSerializer.Serialize(data, new JsonSerializerOptions {IncludeFields = true}));
    }
}
