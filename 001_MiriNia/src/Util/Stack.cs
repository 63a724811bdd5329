/*
 * LIFO stack over List: Push prepends at head and Pop removes head, so the last item pushed is
 * popped first; Pop on an empty stack throws.
 */
using System.Collections.Generic;

namespace MiriNia.Util
{
    public class Stack<T>
    {
        private List<T> _internal;
        
        public Stack()
        {
            _internal = new List<T>();
        }

        public void Push(T item)
        {
            _internal.Add(item);
        }

        public T Pop()
        {
            return _internal.RemoveFirst();
        }

        public int Count
        {
            get { return _internal.Count; }
        }

    }
}
