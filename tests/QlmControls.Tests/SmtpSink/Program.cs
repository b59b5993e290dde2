// Test helper: an SMTP server on 127.0.0.1 (SmtpServer package) that saves each message it
// receives as an .eml file. Usage: SmtpSink <port> <folder>. It prints "ready" once it listens
// and stops when its standard input closes.
using System.Buffers;
using System.Net;
using System.Net.Sockets;
using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;

int port = int.Parse(args[0]);
string folder = args[1];
Directory.CreateDirectory(folder);

ISmtpServerOptions options = new SmtpServerOptionsBuilder()
    .ServerName("localhost")
    .Endpoint(builder => builder.Endpoint(new IPEndPoint(IPAddress.Loopback, port)))
    .Build();
var services = new SmtpServer.ComponentModel.ServiceProvider();
services.Add(new FolderStore(folder));
var server = new SmtpServer.SmtpServer(options, services);
Task running = server.StartAsync(CancellationToken.None);

for (int n = 0; n < 200; n++)
{
    try
    {
        using var probe = new TcpClient();
        probe.Connect(IPAddress.Loopback, port);
        break;
    }
    catch (SocketException)
    {
        Thread.Sleep(50);
    }
}
Console.WriteLine("ready");
Console.Out.Flush();

Console.In.ReadToEnd();
server.Shutdown();
await Task.WhenAny(running, Task.Delay(5000));

sealed class FolderStore(string folder) : MessageStore
{
    public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
    {
        string temp = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
        await using (FileStream file = File.Create(temp))
        {
            foreach (ReadOnlyMemory<byte> segment in buffer)
            {
                await file.WriteAsync(segment, cancellationToken);
            }
        }
        File.Move(temp, Path.ChangeExtension(temp, ".eml"));
        return SmtpResponse.Ok;
    }
}
