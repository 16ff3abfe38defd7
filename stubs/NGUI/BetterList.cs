// Small working replacement for NGUI's BetterList: a list that can be changed while it is walked.
using System.Collections.Generic;

public class BetterList<T>
{
    List<T> items = new List<T>();

    public int size
    {
        get { return items.Count; }
    }

    public T this[int i]
    {
        get { return items[i]; }
        set { items[i] = value; }
    }

    public void Add(T item)
    {
        items.Add(item);
    }

    public bool Remove(T item)
    {
        return items.Remove(item);
    }

    public bool Contains(T item)
    {
        return items.Contains(item);
    }

    public void Clear()
    {
        items.Clear();
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < items.Count; i++)
            yield return items[i];
    }
}
