using System;

namespace Example
{
    /// <summary>
    /// `dotnet run --project example`: starts with the Loader scene, then reads one command a line
    /// from standard input (wait, tap, click, back, show, texts, buttons, seed, quit).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Host.Boot();
            Host.Run(Console.In);
            return 0;
        }
    }
}
