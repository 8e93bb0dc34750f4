// Stand-in for Ninject: a small kernel that binds types and creates instances.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    public interface IContext
    {
    }

    public interface IKernel : IDisposable
    {
        BindingBuilder<T> Bind<T>();
        object Get(Type type);
    }

    public class BindingBuilder<T>
    {
        private readonly StandardKernel kernel;

        public BindingBuilder(StandardKernel kernel)
        {
            this.kernel = kernel;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            kernel.bindings[typeof(T)] = () => kernel.Get(typeof(TImplementation));
        }

        public void ToMethod(Func<IContext, T> method)
        {
            kernel.bindings[typeof(T)] = () => method(kernel);
        }
    }

    public class StandardKernel : IKernel, IContext
    {
        internal readonly Dictionary<Type, Func<object>> bindings = new Dictionary<Type, Func<object>>();

        public BindingBuilder<T> Bind<T>()
        {
            return new BindingBuilder<T>(this);
        }

        // A bound type comes from its binding; any other class through its constructor
        // with the most parameters that are all bound; what can't be made is null.
        public object Get(Type type)
        {
            if (bindings.TryGetValue(type, out var binding))
            {
                return binding();
            }
            if (type.IsAbstract)
            {
                return null;
            }
            var constructor = type.GetConstructors()
                .Where(c => c.GetParameters().All(p => bindings.ContainsKey(p.ParameterType)))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            return constructor?.Invoke(constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray());
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}
