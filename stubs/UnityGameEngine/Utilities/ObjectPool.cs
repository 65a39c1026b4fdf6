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

    /// <summary>
    /// Pool of objects built with a one-argument constructor, of T or of a given subtype. An object
    /// is handed back out only for the argument it was built with.
    /// </summary>
    public class ObjectPool<T, TArg>
    {
        private readonly List<KeyValuePair<T, TArg>> free = new List<KeyValuePair<T, TArg>>();
        private readonly Dictionary<object, TArg> builtWith = new Dictionary<object, TArg>();
        private readonly Type concreteType;

        public ObjectPool() : this(typeof(T)) { }

        public ObjectPool(Type concreteType)
        {
            this.concreteType = concreteType;
        }

        public T GetNextObject(TArg arg)
        {
            int index = free.FindLastIndex(pair => Equals(pair.Value, arg));
            if (index >= 0)
            {
                T reused = free[index].Key;
                free.RemoveAt(index);
                return reused;
            }
            T built = (T)Activator.CreateInstance(concreteType, arg);
            builtWith[built] = arg;
            return built;
        }

        public void ReturnObject(T obj)
        {
            TArg arg;
            if (obj != null && builtWith.TryGetValue(obj, out arg) && !free.Exists(pair => ReferenceEquals(pair.Key, obj)))
            {
                free.Add(new KeyValuePair<T, TArg>(obj, arg));
            }
        }
    }
}
