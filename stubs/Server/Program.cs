// Stand-in for the game's server and sign-in service: `dotnet run --project stubs/Server -- HTTPPORT TCPPORT`, commands on stdin.
using System;
using System.Threading;
using Server;

if (args.Length != 2 || !int.TryParse(args[0], out int httpPort) || !int.TryParse(args[1], out int tcpPort))
{
    Console.Error.WriteLine("usage: Server HTTPPORT TCPPORT");
    return 2;
}
var server = new StandInServer(httpPort, tcpPort);
server.Start();
Console.WriteLine("listening http=" + server.HttpPort + " tcp=" + server.TcpPort);
if (server.Run(Console.In))
    Thread.Sleep(Timeout.Infinite); // input ended without quit: keep serving until killed
server.Stop();
return 0;
