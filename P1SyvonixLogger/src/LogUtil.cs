using System;

namespace P1SyvonixLogger
{
    /// <summary>
    /// Writes timestamped log lines to the console of the process hosting the service.
    /// </summary>
    public static class LogUtil
    {
        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        public static void Debug(string message)
        {
            Write("DEBUG", message);
        }

        private static void Write(string level, string message)
        {
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", DateTime.Now, level, message);
        }
    }
}
