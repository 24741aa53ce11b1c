/*
 * Wraps a comparable value and raises action with the new value whenever a set actually changes
 * it. Setting an equal value raises nothing.
 */
using UnityEngine;
using System;

public class NotificationObject<T> : IDisposable where T : IComparable
{
    public delegate void NotificationAction(T t);
    public event NotificationAction action;

    T data;
    
    public NotificationObject(T t)
    {
        // Goes through the setter, but no handler can be attached yet, so no event fires.
        this.Value = t;
    }
    public NotificationObject()
    {

    }
    
    /// <summary>
    /// The finalizer clears subscribers, just as Dispose does.
    /// </summary>
    ~NotificationObject()
    {
        Dispose();
    }


    public T Value
    {
        get
        {
            return this.data;
        }
        set
        {
            // With a null current value, only a non-null value counts as a change. Example: data
            // 3, set 3 gives no event; set 4 stores 4 and notifies with 4.
            bool changed = this.data == null ? value != null : this.data.CompareTo(value) != 0;
            if (changed)
            {
                this.data = value;
                Notice();
            }
        }
    }
    
    void Notice()
    {
        if (this.action != null)
            this.action(this.data);
    }


    /// <summary>
    /// After this, sets still update the value but notify no one.
    /// </summary>
    public void Dispose()
    {
        this.action = null;
    }
}
