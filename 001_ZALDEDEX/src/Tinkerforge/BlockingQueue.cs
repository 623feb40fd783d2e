/*
 * A thread-safe FIFO guarded by a lock on the inner queue. Producers call Enqueue, which wakes
 * waiting consumers when the queue goes from empty to one item. Consumers call TryDequeue, which
 * waits on the monitor until an item arrives, the timeout expires or Close is called. After Close,
 * pending items are dropped, new ones are refused and waiters return false.
 */
using System.Collections.Generic;
using System.Threading;

namespace Tinkerforge
{
    /// <summary>
    ///   Blocking FIFO Queue.
    ///   There is no read that does not block.
    /// </summary>
    internal class BlockingQueue<T>
    {
        public int Count { get { lock(queue) return queue.Count; } }

        private readonly Queue<T> queue = new Queue<T>();
        private bool closing;

        public BlockingQueue()
        {
            lock (queue)
            {
                closing = false;
                Monitor.PulseAll (queue);
            }
        }

        public bool Enqueue(T item)
        {
            lock (queue) {
                // Items that are null, and items offered after Close, are refused with false.
                if (closing || item==null) return false;
                queue.Enqueue(item);
                // Consumers wait only while the queue is empty, so a pulse is needed only on the
                // change from empty to one item.
                if (queue.Count == 1)
                    // wake up any blocked dequeue
                    Monitor.PulseAll(queue);
                return true;
            }
        }

        public void Close()
        {
        lock (queue) {
        if (!closing) {
        closing = true;
        // Close discards items not yet taken.
        queue.Clear ();
        Monitor.PulseAll (queue);}}
        }

        public bool TryDequeue (out T value)
        {
            return TryDequeue (out value, -1);
        }

        public bool TryDequeue(out T value, int timeout)
        {
            lock (queue) {
                while (queue.Count == 0) {
                    // A timeout of -1 waits without limit, and anything below -1 fails at once.
                    // Each wake-up that finds the queue empty starts the full timeout again.
                    if (closing || timeout < -1 || !Monitor.Wait (queue, timeout)) {
                        value = default (T);
                        return false;
                    }
                }
                value = queue.Dequeue();
                return true;
            }
        }

        public void Clear()
        {
            lock(queue) {
                queue.Clear();
                Monitor.Pulse(queue);
            }
        }
    }
}
