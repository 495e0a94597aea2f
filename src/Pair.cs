/// <summary>
/// Two values carried together: a mat with its frequency, a diapason's bounds, an event with its run time.
/// </summary>
public class Pair<T1, T2>
{
    public T1 Obj1 { get; set; }
    public T2 Obj2 { get; set; }

    public Pair()
    {
    }

    public Pair(T1 obj1, T2 obj2)
    {
        Obj1 = obj1;
        Obj2 = obj2;
    }
}
