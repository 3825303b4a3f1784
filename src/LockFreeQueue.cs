/*
 * Fixed-capacity ring buffer whose head and tail are counters that only grow, each mapped to a
 * slot by taking it modulo capacity, so Count is their difference. Enqueue sleeps in 1 ms steps
 * while the buffer is full, and Dequeue returns default(T) when it is empty.
 */
using UnityEngine;

public class LockFreeQueue<T>
{
    public int head, tail;
    public T[] items;
    private int capacity;

    public int Count
    {
        get
        {
            return tail - head;
        }
    }

    public LockFreeQueue()
        : this(64)
    {
    }

    public LockFreeQueue(int count)
    {
        items = new T[count];
        tail = head = 0;
        capacity = count;
    }

    //队列空
    public bool IsEmpty()
    {
        return head == tail;
    }

    //清理
    public void Clear()
    {
        head = tail = 0;
    }

    //队列满
    private bool IsFull()
    {
        return tail - head >= capacity;
    }

    //Enqueue
    public void Enqueue(T item)
    {
        while (IsFull())
        {
            System.Threading.Thread.Sleep(1);
        }

        // With capacity 64, tail 65 writes slot 1, the slot that head 1 will read.
        int loc = tail % capacity;
        items[loc] = item;
        ++tail;
    }

    public T Dequeue()
    {
        if (IsEmpty())
        {
            return default(T);
        }

        int loc = head % capacity;
        var item = items[loc];
        ++head;
        return item;
    }
}
