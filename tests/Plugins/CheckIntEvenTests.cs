using NodeCanvas.Framework;
using NodeCanvas.Tasks.Conditions;
using Xunit;

namespace Tests.Plugins
{
    public class CheckIntEvenTests
    {
        [Theory]
        [InlineData(4, true)]
        [InlineData(7, false)]
        public void ChecksTheBlackboardValue(int value, bool expected)
        {
            var blackboard = new BlackboardSource();
            blackboard.SetValue("count", value);
            var condition = new CheckIntEven { valueA = new BBParameter<int> { name = "count" } };

            Assert.Equal(expected, condition.Check(blackboard));
        }
    }
}
