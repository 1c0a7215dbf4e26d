// Plain stand-in for the maker's servers, written for this project: the program that runs
// GameServer on its own, on the port given or the one its settings name, until Ctrl+C.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class GameServerMain
	{
		public static int Main(string[] args)
		{
			GameServer server = new GameServer();
			server.EchoLog = true;
			server.Start((args.Length > 0) ? int.Parse(args[0]) : server.DefaultPort);
			Console.WriteLine("GameServer: Ctrl+C stops it.");

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
			{
				e.Cancel = true;
				stop.Set();
			};
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
