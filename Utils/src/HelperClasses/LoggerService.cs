using System;
using log4net;

namespace HelperClasses
{
    /// <summary>
    /// The log of one class, over log4net like the rest of the product.
    /// </summary>
    public class LoggerService
    {
        private readonly ILog logger;

        public LoggerService(Type type)
        {
            logger = LogManager.GetLogger(type);
        }

        public void Debug(object message)
        {
            logger.Debug(message);
        }

        public void Info(object message)
        {
            logger.Info(message);
        }

        public void Error(object message)
        {
            logger.Error(message);
        }
    }
}
