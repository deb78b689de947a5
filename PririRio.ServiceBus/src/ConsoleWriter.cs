/*
 * Writes formatted, colored text to the console under one shared lock, so that setting colors,
 * writing and resetting run as one step and concurrent callers cannot mix colors or interleave
 * output.
 */
using System;

namespace PririRio.ServiceBus
{
    public static class ConsoleWriter
    {
        private static object _consoleLock = new object();

        public static void SerializedWriteLine(ConsoleColor backgroudColor, ConsoleColor foregroundColor, string format, params object[] args)
        {
            lock (_consoleLock)
            {
                Console.BackgroundColor = backgroudColor;
                Console.ForegroundColor = foregroundColor;
                Console.WriteLine(format, args);
                // Restores the default colors so that later uncolored output is not tinted.
                Console.ResetColor();
            }
        }

        public static void SerializedWrite(ConsoleColor backgroudColor, ConsoleColor foregroundColor, string format, params object[] args)
        {
            lock (_consoleLock)
            {
                Console.BackgroundColor = backgroudColor;
                Console.ForegroundColor = foregroundColor;
                Console.Write(format, args);
                Console.ResetColor();
            }
        }

    }
}
