// Stands in for the phone (Android host): the console start; commands come from standard input, each followed by the screen as text.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace Calvovo.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var folder = Environment.GetEnvironmentVariable("CALVOVO_HOST_DATA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.GetTempPath(), "calvovo-host", $"{DateTime.Now:yyyyMMdd-HHmmss}-{Environment.ProcessId}");
            Console.WriteLine($"* phone data in {folder}; commands: {Phone.Commands}");

            var phone = Phone.Start(folder);
            Console.WriteLine(phone.Screen());

            // The phone keeps running (timers, answers) while the user thinks: lines are read on another thread.
            var lines = new BlockingCollection<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

            while (!lines.IsCompleted)
            {
                if (!lines.TryTake(out var line, 0)) { phone.Pump(50); continue; }
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                Console.WriteLine(phone.Do(line));
            }
        }
    }
}
