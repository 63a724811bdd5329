/*
 * A circular doubly linked list in which head is the newest item and head.prev, the tail, is the
 * oldest. Add prepends, RemoveFirst takes the head and RemoveLast takes the tail, so Add with
 * RemoveFirst behaves as a stack. Indexing walks from head, so index 0 is the newest item and
 * reaching index i costs i steps.
 */
using System;
using System.Collections.Generic;

namespace MiriNia.Util
{
    public class List<T>
    {
        private Node<T> head;
        private int count;
        public int Count
        {
            get { return count; }
            private set { count = value; }
        }
        public List()
        {
            head = null;
        }
        public T this[int i]
        {
            get
            {
                Node<T> n = head;
                for (int f = 0; f < i; f++)
                    n = n.next;
                return n.data;
            }
            set
            {
                Node<T> n = head;
                for (int f = 0; f < i; f++)
                    n = n.next;
                n.data = value;
            }
        }
        private Node<T> Tail
        {
            get { if (head == null)return null; else return head.prev; }
        }
        public void Add(T item)
        {
            Count++;

            if (head == null)
            {
                head = new Node<T>(item);
                head.next = head;
                head.prev = head;
            }
            else
            {
                // The new node is linked between the tail and the old head and becomes head, so
                // the ring reads newest to oldest from head.
                Node<T> _new = new Node<T>(item);
                _new.next = head;
                _new.prev = Tail;
                Tail.next = _new;
                head.prev = _new;
                head = _new;
            }
        }

        public bool Remove(T item)
        {
            Node<T> curr = head;
            do
            {
                // Searches from head, newest first, and unlinks the first item whose Equals
                // matches.
                if (curr.data.Equals(item))
                {
                    Count--;
                    curr.prev.next = curr.next;
                    curr.next.prev = curr.prev;
                    // Removing the only node empties the list.
                    if (curr == head)
                        head = Count == 0 ? null : head.next;
                    return true;
                }
                curr = curr.next;
            } while (curr != head);
            return false;
        }

        public T RemoveLast()
        {
            // An empty list throws ArgumentNullException rather than returning a default value.
            if (head == null)
                throw new ArgumentNullException();
            Count--;
            T ret = Tail.data;
            // A single node is both head and tail, so removing it empties the list.
            if (Tail == head)
            {
                head = null;
            }
            else
            {
                // head.prev is moved first, so Tail then names the new tail, whose next is pointed
                // back at head.
                head.prev = Tail.prev;
                Tail.next = head;
            }
            return ret;
        }

        public T RemoveFirst()
        {
            if (head == null)
                throw new ArgumentNullException();
            Count--;
            T ret = head.data;
            if (Tail == head)
            {
                head = null;
            }
            else
            {
                // The tail is relinked to the second node before head moves onto it, which keeps
                // the ring closed.
                Tail.next = head.next;
                head.next.prev = Tail;
                head = head.next;
            }
            return ret;
        }

    }
}
