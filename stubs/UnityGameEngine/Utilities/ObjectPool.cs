// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;

namespace UnityGameEngine.Utilities
{
    /// <summary>Pool of objects built with a parameterless constructor.</summary>
    public class ObjectPool<T> where T : new()
    {
        private readonly Stack<T> free = new Stack<T>();

        public T GetNextObject()
        {
            return free.Count > 0 ? free.Pop() : new T();
        }

        public void ReturnObject(T obj)
        {
            if (obj != null && !free.Contains(obj))
            {
                free.Push(obj);
            }
        }
    }

    /// <summary>Pool of objects built with a one-argument constructor, of T or of a given subtype.</summary>
    public class ObjectPool<T, TArg>
    {
        private readonly Stack<T> free = new Stack<T>();
        private readonly Type concreteType;

        public ObjectPool() : this(typeof(T)) { }

        public ObjectPool(Type concreteType)
        {
            this.concreteType = concreteType;
        }

        public T GetNextObject(TArg arg)
        {
            return free.Count > 0 ? free.Pop() : (T)Activator.CreateInstance(concreteType, arg);
        }

        public void ReturnObject(T obj)
        {
            if (obj != null && !free.Contains(obj))
            {
                free.Push(obj);
            }
        }
    }
}
