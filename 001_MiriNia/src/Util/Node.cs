/*
 * Node of the circular list in List, linked in both directions.
 */
namespace MiriNia.Util
{
    public class Node<T>
    {
        public T data;
        public Node<T> next, prev;
        
        public Node(T item)
        {
            data = item;
            next = null;
            prev = null;
        }

    }
}
