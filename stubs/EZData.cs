// Stand-in for the EZData (NData) binding library: a Context is a bindable view model, a
// Property holds one value and a Collection holds the items of a bound list.
using System.Collections.Generic;

namespace EZData
{
    public class Context
    {
    }

    public class Property<T>
    {
        private T _value;

        public T GetValue()
        {
            return _value;
        }

        public void SetValue(T value)
        {
            _value = value;
        }
    }

    public class Collection<T>
    {
        private readonly List<T> _items = new List<T>();

        /// <summary>The flag that the screens pass is kept by the binding library; nothing here reads it.</summary>
        public Collection(bool flag)
        {
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public void Add(T item)
        {
            _items.Add(item);
        }

        public T GetItem(int index)
        {
            return _items[index];
        }
    }
}
