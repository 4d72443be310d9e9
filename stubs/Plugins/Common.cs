// Stand-in for the native plugins' shared code: the component singleton, result and error models,
// and a JSON writer. Plain C#, no device calls.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        // The cached instance if it is still alive (Unity null otherwise); never creates one.
        protected static T LiveInstance
        {
            get { return _instance == null ? null : _instance; }
        }

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    _instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    public class Error
    {
        public int Code { get; private set; }
        public string Message { get; private set; }

        public Error(int code, string message)
        {
            Code = code;
            Message = message;
        }
    }

    public class Result
    {
        public Error Error { get; private set; }
        public bool IsSucceeded { get { return Error == null; } }
        public bool IsFailed { get { return Error != null; } }

        public Result()
        {
        }

        public Result(Error error)
        {
            Error = error;
        }
    }
}

namespace SA.Common.Data
{
    public static class Json
    {
        /// <summary>JSON text of dictionaries, lists, strings, numbers, bools and null.</summary>
        public static string Serialize(object value) => System.Text.Json.JsonSerializer.Serialize(value);
    }
}

namespace SA.Android.Media
{
    // Placeholder so `using SA.Android.Media;` compiles; the game uses nothing from it.
    public static class AndroidMediaPlaceholder
    {
    }
}

namespace SA.Android.App
{
    // Placeholder so `using SA.Android.App;` compiles; the game uses nothing from it.
    public static class AndroidAppPlaceholder
    {
    }
}
