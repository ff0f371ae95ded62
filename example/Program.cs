// The start: runs the app with the host, one command a line from standard input (see README.md).
using System;

public static class Program
{
	public static void Main()
	{
		Host host = new Host();
		string line;
		while((line = Console.ReadLine()) != null)
			if(!host.Command(line))
				return;
		host.Command("quit");
	}
}
