using System;
using System.Collections.Generic;
using IxroLix;
using Xunit;

namespace Tests.Plugins
{
    public class IxroLixTests
    {
        [Fact]
        public void PutsAndWritesJson()
        {
            var json = new Dictionary<string, object>().Put("scene", "Farm").Put("count", 2).ToJson();

            Assert.Equal("{\"scene\":\"Farm\",\"count\":2}", json);
        }

        [Fact]
        public void CountsSecondsSinceTheEpoch()
        {
            Assert.Equal(86400, new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToUnixTimestamp());
        }
    }
}
