// The phone stand-in's start: runs the app and reads typed touches, one command a line.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Phone
{
    static class Program
    {
        static int Main()
        {
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();

            var phone = new Phone(Console.Out);
            try
            {
                phone.Start();
                var printed = phone.Loop.LastWork;
                while (true)
                {
                    if (commands.TryTake(out var command))
                    {
                        Console.WriteLine("> " + command);
                        if (!phone.Do(command))
                            return 0;
                        printed = phone.Loop.LastWork;
                    }
                    phone.Loop.RunOne(50);
                    // Work the app did by itself (a reply, a page replaced) shows once it settles.
                    if (phone.Loop.LastWork != printed && phone.Loop.Now - phone.Loop.LastWork >= 500)
                    {
                        phone.Show();
                        printed = phone.Loop.LastWork;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[phone] the app stopped: " + e);
                return 1;
            }
        }
    }
}
