using System;
using StandIns;
using Xunit;

// The stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Every test starts from the stand-in host's reset.</summary>
    public abstract class HostTest : IDisposable
    {
        protected HostTest()
        {
            Host.Reset();
        }

        public void Dispose()
        {
            Host.Reset();
        }
    }
}
