// Stand-in for the game's server, run on its own: `GameServer [port] [variant...]` serves data/ (with the named
// variants' folders data/<variant>/ read first) until stdin closes or Ctrl+C.
using System;
using System.Linq;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 0;
			using (var server = new Server(null, port, args.Skip(1).ToArray()))
			{
				server.Start();
				Console.WriteLine(server.BaseUrl);
				var stop = new ManualResetEventSlim();
				Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
				new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
				stop.Wait();
			}
			return 0;
		}
	}
}
