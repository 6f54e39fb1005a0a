using System;
using IxroLix;
using Xunit;

namespace Tests.Plugins
{
    public class IxroLixTests
    {
        [Fact]
        public void CountsSecondsSinceTheEpoch()
        {
            Assert.Equal(86400, new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToUnixTimestamp());
        }
    }
}
