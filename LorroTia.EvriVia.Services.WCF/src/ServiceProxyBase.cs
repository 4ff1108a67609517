using System;
using System.ServiceModel;
using System.Threading;
using LorroTia.EvriVia.Logging;

namespace LorroTia.EvriVia.Services.WCF
{
    /// <summary>
    /// Base of the client proxies: each call opens a channel from the <see cref="ServiceFactory"/>,
    /// and is repeated after a connection fault until the retries are used up.
    /// </summary>
    public abstract class ServiceProxyBase<T>
    {
        protected static readonly ILogger Logger = LogManager.GetLogger(typeof(ServiceProxyBase<T>));

        /// <summary>
        /// Registers the endpoint of T with the <see cref="ServiceFactory"/>.
        /// </summary>
        protected abstract void InitializeFactory();

        /// <summary>
        /// How often a call is repeated after a connection fault.
        /// </summary>
        protected virtual int GetMaxRetries()
        {
            return 0;
        }

        /// <summary>
        /// Seconds to wait before a call is repeated.
        /// </summary>
        protected virtual int GetRetryInterval()
        {
            return 0;
        }

        protected TResult Invoke<TResult>(Func<T, TResult> call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));

            for (int attempt = 0; ; attempt++)
            {
                T channel = ServiceFactory.Instance.CreateChannel<T>();
                try
                {
                    TResult result = call(channel);
                    ((ICommunicationObject)channel).Close();
                    return result;
                }
                catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
                {
                    ((ICommunicationObject)channel).Abort();
                    // A fault the service reported is an answer, not a connection problem.
                    if (ex is FaultException || attempt >= GetMaxRetries())
                        throw;

                    Logger.WarnFormat("Call to '{0}' failed ({1}), retry {2} of {3}", typeof(T).Name, ex.Message, attempt + 1, GetMaxRetries());
                    Thread.Sleep(TimeSpan.FromSeconds(GetRetryInterval()));
                }
                catch
                {
                    ((ICommunicationObject)channel).Abort();
                    throw;
                }
            }
        }
    }
}
