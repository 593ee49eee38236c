// Stand-in for Plugin.StoreReview (the app store's review prompt): it records each request.
using System;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public class CrossStoreReview
    {
        public static CrossStoreReview Current { get; } = new CrossStoreReview();

        /// <summary>How many times the store was asked for its review prompt.</summary>
        public static int Requests { get; private set; }

        public Task RequestReview(bool testMode)
        {
            Requests++;
            Console.WriteLine("[store] review prompt requested");
            return Task.CompletedTask;
        }
    }
}
