/*
 * Wraps a single log4net logger behind static methods, so callers can log without holding a logger
 * instance. The static constructor runs once, before the first call, and configures log4net from
 * the application's XML configuration.
 */
using System;
using log4net;

namespace LicenseCheckUtils
{
    public static class LMULogger
    {
        private static ILog _logger;

        static LMULogger()
        {
            _logger = LogManager.GetLogger(typeof(LMULogger));
            log4net.Config.XmlConfigurator.Configure();
        }

        public static void Debug(string msg)
        {
            _logger.Debug(msg);
        }

        public static void Error(string msg)
        {
            _logger.Error(msg);
        }

        public static void Fatal(string msg)
        {
            _logger.Fatal(msg);
        }

        public static void Info(string msg)
        {
            _logger.Info(msg);
        }

        public static void Warn(string msg)
        {
            _logger.Warn(msg);
        }
        
        public static void WriteException(string msg, Exception e)
        {
            // Only the outer message and one level of inner message are written, with no stack
            // trace, at Error level; for example "Save failed" with inner "Timeout" gives three
            // lines.
            string s = msg + Environment.NewLine + "Exception: " + e.Message;
            if (e.InnerException != null)
            {
                s += Environment.NewLine + e.InnerException.Message;
            }
            _logger.Error(s);
        }
    }
}
