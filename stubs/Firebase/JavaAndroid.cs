// Stand-ins for the Java and Android runtime types that the Android part and Firebase name: plain
// .NET objects with the members called, no Java VM behind them.
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public class Object
    {
        public static implicit operator Object(string value) => new String(value);
    }

    public sealed class String : Object
    {
        private readonly string _value;
        public String(string value) => _value = value;
        public override string ToString() => _value;
        public override bool Equals(object obj) => obj is String other && other._value == _value;
        public override int GetHashCode() => _value?.GetHashCode() ?? 0;
    }
}

namespace Java.Util
{
    public class HashMap : Java.Lang.Object
    {
        public HashMap(IDictionary map)
        {
            foreach (DictionaryEntry entry in map)
                Entries[entry.Key.ToString()] = (Java.Lang.Object)entry.Value;
        }

        internal Dictionary<string, Java.Lang.Object> Entries { get; } = new Dictionary<string, Java.Lang.Object>();
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener
    {
        void OnComplete(Task task);
    }

    /// <summary>A finished Play services task: its listeners hear at once.</summary>
    public class Task : Java.Lang.Object
    {
        public Task(Java.Lang.Object result, System.Exception exception = null)
        {
            Result = result;
            Exception = exception;
        }

        public bool IsSuccessful => Exception == null;
        public Java.Lang.Object Result { get; }
        public System.Exception Exception { get; }

        public Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            listener.OnComplete(this);
            return this;
        }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        /// <summary>The task as a .NET task: its result, or its failure thrown.</summary>
        public static System.Threading.Tasks.Task<TResult> AsAsync<TResult>(this Android.Gms.Tasks.Task task)
            where TResult : Java.Lang.Object =>
            task.IsSuccessful
                ? System.Threading.Tasks.Task.FromResult((TResult)task.Result)
                : System.Threading.Tasks.Task.FromException<TResult>(task.Exception);
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
