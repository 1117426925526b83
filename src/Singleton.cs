/// <summary>
/// Creates T with its parameterless constructor on the first read of Inst and returns the stored
/// instance on later reads.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static object _syncobj = new object();
    private static volatile T _instance = null;

    public static T Inst
    {
        get
        {
            if( null == _instance )
            {
                lock( _syncobj )
                {
                    _instance = new T();
                }
            }

            return _instance;
        }
    }
}
