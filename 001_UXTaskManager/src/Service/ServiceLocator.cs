/*
 * Keeps one service container reachable through Instance; each constructed container registers its
 * own EventAggregator.
 */
using System.ComponentModel.Design;
using Microsoft.Practices.Prism.Events;

namespace UXTaskManager.Service
{
    public class ServiceLocator : ServiceContainer
    {
        private static ServiceLocator _instance;

        public static ServiceLocator Instance => _instance ?? (_instance = new ServiceLocator());

        public ServiceLocator()
        {
            LoadAllServices();
        }

        /// <summary>
        /// ServiceContainer refuses a second registration of the same service type, so calling this
        /// again on an instance throws.
        /// </summary>
        public void LoadAllServices()
        {
            this.AddService(typeof(IEventAggregator), new EventAggregator());
        }
    }
}
