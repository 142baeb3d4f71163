/*
 * For a reference type, default(T) is null, so the static instance is built once with new T().
 */
namespace VelmeTo
{
    public class BlSingletonNoneObject<T> where T : new()
    {
        static T _instance = default(T) == null ? new T() : default(T);
        public static T Instance { get { return _instance; } }
    }
}
