// Stand-in for GalaSoft.MvvmLight.Ioc SimpleIoc: a container of registered classes, each made once on first
// request (constructor arguments taken from the container), and served through CommonServiceLocator.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;

namespace GalaSoft.MvvmLight.Ioc
{
    /// <summary>
    /// Keeps one instance per registered type, built on first request under one lock through its
    /// constructor with the fewest parameters, each parameter resolved in turn from the container.
    /// </summary>
    public class SimpleIoc : ServiceLocatorImplBase
    {
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();
        private readonly HashSet<Type> _registered = new HashSet<Type>();
        private readonly object _lock = new object();

        public static SimpleIoc Default { get; } = new SimpleIoc();

        public void Register<TClass>() where TClass : class
        {
            lock (_lock)
            {
                _registered.Add(typeof(TClass));
            }
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            lock (_lock)
            {
                if (_instances.TryGetValue(serviceType, out var instance)) return instance;
                if (!_registered.Contains(serviceType))
                    throw new InvalidOperationException("Type not registered: " + serviceType.FullName);

                var constructor = serviceType.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
                var arguments = constructor.GetParameters().Select(p => DoGetInstance(p.ParameterType, null)).ToArray();
                instance = constructor.Invoke(arguments);
                _instances[serviceType] = instance;
                return instance;
            }
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new[] { DoGetInstance(serviceType, null) };
        }
    }
}
