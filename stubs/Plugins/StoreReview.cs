// Stand-in for Plugin.StoreReview (the app store's review prompt): it records each request, and
// fails it while a test sets Failure.
using System;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public class CrossStoreReview
    {
        public static CrossStoreReview Current { get; } = new CrossStoreReview();

        /// <summary>How many times the store was asked for its review prompt.</summary>
        public static int Requests { get; private set; }

        /// <summary>While set, each request fails with it, as when the store cannot be reached; only a test sets it.</summary>
        public static Exception Failure { get; set; }

        public Task RequestReview(bool testMode)
        {
            if (Failure != null) return Task.FromException(Failure);
            Requests++;
            Console.WriteLine("[store] review prompt requested");
            return Task.CompletedTask;
        }
    }
}
