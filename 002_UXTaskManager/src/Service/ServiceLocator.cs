/*
 * Lazily creates one shared ServiceLocator whose constructor registers a Prism EventAggregator
 * under IEventAggregator, so every caller of Instance gets the same event hub.
 */
using System.ComponentModel.Design;
using Microsoft.Practices.Prism.Events;

namespace UXTaskManager.Service
{
    public class ServiceLocator : ServiceContainer
    {
        private static ServiceLocator _instance;

        public static ServiceLocator Instance
        {
            get { return _instance ?? (_instance = new ServiceLocator()); }
        }

        public ServiceLocator()
        {
            LoadAllServices();
        }

        public void LoadAllServices()
        {
            AddService(typeof (IEventAggregator), new EventAggregator());
        }
    }
}
