// Stand-in for the UnityDI container: instances registered by type fill the [Dependency]
// fields and properties of the objects handed to BuildUp.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityDI
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DependencyAttribute : Attribute { }

    public class Container
    {
        readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        public Container RegisterInstance<T>(T instance) { instances[typeof(T)] = instance; return this; }
        public T Resolve<T>() => instances.TryGetValue(typeof(T), out var v) ? (T)v : default;

        public void BuildUp(object obj)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(all | BindingFlags.DeclaredOnly))
                    if (f.GetCustomAttribute<DependencyAttribute>() != null && instances.TryGetValue(f.FieldType, out var v)) f.SetValue(obj, v);
                foreach (var p in t.GetProperties(all | BindingFlags.DeclaredOnly))
                    if (p.GetCustomAttribute<DependencyAttribute>() != null && p.CanWrite && instances.TryGetValue(p.PropertyType, out var v)) p.SetValue(obj, v);
            }
        }
    }

    public static class ContainerHolder
    {
        public static Container Container { get; } = new Container();
    }
}
