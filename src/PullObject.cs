/// <summary>
/// Class to store a component and if this one is available or not.
/// </summary>
public class PullObject<T>
{
    /// <summary>
    /// If true it is possible to use it.
    /// </summary>
    private bool isAvailable;

    /// <summary>
    /// Object that is saved in this instance.
    /// </summary>
    private T pullObject;

    /// <summary>
    /// isAvailable starts false, so a new entry is unavailable until it is marked.
    /// </summary>
    public PullObject( T pullObject )
    {
        this.pullObject = pullObject;
    }

    public bool IsAvailable
    {
        get { return isAvailable; }
        set { isAvailable = value; }
    }

    /// <summary>
    /// There is no setter; the wrapped object is fixed for the life of the entry.
    /// </summary>
    public T Object
    {
        get { return pullObject; }
    }
}
