/*
 * Keeps a first-in, first-out queue of reusable T instances made by a builder delegate.
 * GetInstance takes the oldest queued instance and runs the scrubber on it, or builds a new one
 * when the queue is empty, then runs the exit handler in either case. ReturnInstance runs the
 * return handler and queues the instance again. Preload and StaggeredPreload fill the queue ahead
 * of time, and Dispose calls WillDispose before clearing the queue, so a subclass can still walk
 * the pooled items through ForEachInPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class BasicPool<T>
{
    private readonly Queue<T> m_pool;
    protected System.Func<T> m_builder;
    private readonly Action<T> m_exitHandler;
    private readonly Action<T> m_scrubber;
    private readonly Action<T> m_returnHandler;

    /// <summary>
    /// Runs the protected constructor first, so the handlers and queue exist before the builder is
    /// checked and stored. Preloading comes last because it calls m_builder.
    /// </summary>
    public BasicPool(Func<T> builder, Action<T> scrubber = null, Action<T> exitHandler = null, Action<T> returnHandler = null, uint preloadCount = 0) :
        this(scrubber, exitHandler, returnHandler, preloadCount)
    {
        if (builder == null)
        {
            throw new InvalidOperationException("Can not construct a BasicPool w/ no builder!!!!!");
        }

        m_builder = builder;

        //if we did preloading, pre-load
        if (preloadCount > 0)
        {
            Preload((dC) => { }, preloadCount);
        }
    }

    /// <summary>
    /// Neither sets m_builder nor preloads; preloadCount only sizes the queue. A subclass using
    /// this constructor must assign m_builder before any instance is built.
    /// </summary>
    protected BasicPool(Action<T> scrubber = null, Action<T> exitHandler = null, Action<T> returnHandler = null, uint preloadCount = 0)
    {
        m_scrubber = scrubber != null ? scrubber : (dC) => { };
        m_returnHandler = returnHandler != null ? returnHandler : (dC) => { };

        m_exitHandler = exitHandler != null ? exitHandler : (dC) => { };

        if (preloadCount > 0)
        {
            m_pool = new Queue<T>((int)preloadCount);
        }
        else
        {
            m_pool = new Queue<T>();
        }
    }

    public void Preload(Action<T> preloader, uint preloadCount)
    {
        int curPreloadCount = m_pool.Count;
        // Tops the queue up to the target rather than adding that many: with 3 queued and
        // preloadCount 5 it builds 2, and with 6 queued it builds none.
        for (int ii = curPreloadCount; ii < preloadCount; ++ii)
        {
            __PoolInstance(__PreloadInstance(preloader));
        }
    }

    /// <summary>
    /// Unlike Preload, adds preloadCount new instances whatever the queue size, yielding once
    /// before each one.
    /// </summary>
    public IEnumerator StaggeredPreload(Action<T> preloader, uint preloadCount)
    {
        for (int ii = 0; ii < preloadCount; ++ii)
        {
            yield return null;
            __PoolInstance(__PreloadInstance(preloader));
        }
    }

    protected T __PreloadInstance(Action<T> preloadHandler)
    {
        T instance = m_builder();
        preloadHandler(instance);
        return instance;
    }

    private void __PoolInstance(T instance)
    {
        m_pool.Enqueue(instance);
    }

    public T GetInstance()
    {
        T retVal;
        if (m_pool.Count > 0)
        {
            retVal = m_pool.Dequeue();
            
            m_scrubber(retVal);
        }
        else
        {
            retVal = m_builder();
        }

        m_exitHandler(retVal);
        
        return retVal;
    }

    public void ReturnInstance(T instance)
    {
        m_returnHandler(instance);
        m_pool.Enqueue(instance);
    }

    public void Dispose()
    {
        WillDispose();
        m_pool.Clear();
    }

    protected void ForEachInPool(Action<T> enumerator)
    {
        foreach (T item in m_pool)
        {
            enumerator(item);
        }
    }

    protected virtual void WillDispose()
    {

    }

}
