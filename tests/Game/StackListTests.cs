using SyteVik.PathFinding;
using Xunit;

namespace Tests.Game
{
    public class StackListTests
    {
        [Fact]
        public void PopTakesTheLastPushedAndReverseFlipsTheOrder()
        {
            var stack = new StackList<int>();
            stack.Push(1);
            stack.Push(2);
            stack.Push(3);

            Assert.Equal(3, stack.Pop());
            Assert.Equal(new[] { 1, 2 }, stack.ToArray());

            stack.Push(4);
            stack.Reverse();
            Assert.Equal(new[] { 4, 2, 1 }, stack.ToArray());
            Assert.Equal(1, stack.Pop());
            Assert.Equal(2, stack.Count);
        }
    }
}
