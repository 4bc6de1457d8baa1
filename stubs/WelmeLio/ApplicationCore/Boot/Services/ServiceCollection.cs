// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.ApplicationCore.Boot.Services
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The application's services, each registered under its interface.
    /// </summary>
    public class ServiceCollection
    {
        private readonly Dictionary<Type, object> _dictServices = new Dictionary<Type, object>();

        /// <summary>
        /// Registers a new TImpl under TI; with bReplace false an existing registration stays.
        /// </summary>
        public void RegisterService<TI, TImpl>(bool bReplace)
            where TImpl : TI, new()
        {
            lock (_dictServices)
            {
                if (bReplace || !_dictServices.ContainsKey(typeof(TI)))
                {
                    _dictServices[typeof(TI)] = new TImpl();
                }
            }
        }

        /// <summary>
        /// The service registered under T, or null.
        /// </summary>
        public T Locate<T>()
            where T : class
        {
            lock (_dictServices)
            {
                return _dictServices.TryGetValue(typeof(T), out object objService) ? (T)objService : null;
            }
        }

        public void Remove<T>()
        {
            lock (_dictServices)
            {
                _dictServices.Remove(typeof(T));
            }
        }
    }
}
