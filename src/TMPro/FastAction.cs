/*
 * Keeps an ordered set of callbacks with zero to three arguments that can be added and removed
 * cheaply and invoked together. Each class pairs a linked list, which invokes callbacks in the
 * order they were added, with a dictionary from each delegate to its list node. The dictionary
 * makes a duplicate add a no-op and lets removal skip searching the list. Call walks the list from
 * the first node and passes its arguments unchanged to every callback. The four classes share the
 * same code and differ only in argument count.
 */
using System;
using System.Collections.Generic;

namespace TMPro {
    using System;
    using System.Collections.Generic;

    public class FastAction
    {
        /// <summary>
        /// The list and the dictionary must always hold the same delegates, so Add and Remove
        /// change both together.
        /// </summary>
        LinkedList<Action> delegates = new LinkedList<Action>();
        Dictionary<Action, LinkedListNode<Action>> lookup = new Dictionary<Action, LinkedListNode<Action>>();

        public void Add(Action rhs)
        {
            // Delegates compare by method and target, so adding a second delegate for the same
            // method and object does nothing. A null rhs makes the dictionary throw.
            if (lookup.ContainsKey(rhs))
                return;
            var node = delegates.AddLast(rhs);
            lookup[rhs] = node;
        }

        public void Remove(Action rhs)
        {
            LinkedListNode<Action> node;
            // Removing an unknown delegate does nothing. A known one is unlinked through its
            // stored node without scanning the list.
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call()
        {
            var next = delegates.First;
            while (next != null)
            {
                next.Value();
                // Next is read after the callback runs, so a callback added during Call is invoked
                // in the same pass, because AddLast appends it to the end.
                next = next.Next;
            }
        }
    }

    /// <summary>
    /// Same scheme as FastAction, passing one argument to each callback.
    /// </summary>
    public class FastAction<A>
    {
        LinkedList<Action<A>> delegates = new LinkedList<Action<A>>();
        Dictionary<Action<A>, LinkedListNode<Action<A>>> lookup = new Dictionary<Action<A>, LinkedListNode<Action<A>>>();
        public void Add(Action<A> rhs)
        {
            if (lookup.ContainsKey(rhs))
                return;
            var node = delegates.AddLast(rhs);
            lookup[rhs] = node;
        }

        public void Remove(Action<A> rhs)
        {
            LinkedListNode<Action<A>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a)
        {
            var next = delegates.First;
            while (next != null)
            {
                next.Value(a);
                next = next.Next;
            }
        }
    }

    public class FastAction<A, B>
    {
        LinkedList<Action<A, B>> delegates = new LinkedList<Action<A, B>>();
        Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>> lookup = new Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>>();
        public void Add(Action<A, B> rhs)
        {
            if (lookup.ContainsKey(rhs))
                return;
            var node = delegates.AddLast(rhs);
            lookup[rhs] = node;
        }

        public void Remove(Action<A, B> rhs)
        {
            LinkedListNode<Action<A, B>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b)
        {
            var next = delegates.First;
            while (next != null)
            {
                next.Value(a, b);
                next = next.Next;
            }
        }
    }

    public class FastAction<A, B, C>
    {
        LinkedList<Action<A, B, C>> delegates = new LinkedList<Action<A, B, C>>();
        Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>> lookup = new Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>>();
        public void Add(Action<A, B, C> rhs)
        {
            if (lookup.ContainsKey(rhs))
                return;
            var node = delegates.AddLast(rhs);
            lookup[rhs] = node;
        }

        public void Remove(Action<A, B, C> rhs)
        {
            LinkedListNode<Action<A, B, C>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b, C c)
        {
            var next = delegates.First;
            while (next != null)
            {
                next.Value(a, b, c);
                next = next.Next;
            }
        }
    }
}
