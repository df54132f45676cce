/*
 * Tests the undo history. ActionManager records SetPropertyAction steps, which set a property of a
 * target object by its name, private ones included. Undo restores the old value and redo sets the
 * new one again. The tests also cover whether two sets of the same property merge, and a
 * MultiAction that undoes as a whole.
 */
using Syrovio.Tools.History;

namespace Syrovio.Dalieco.Backend.Tests
{
    public class ActionManagerTests
    {
        /// <summary>
        /// Level has a private setter and Hidden is wholly private, so HiddenValue is the only way
        /// the tests can see whether an action reached Hidden.
        /// </summary>
        private class Target
        {
            public int Level { get; private set; }

            private int Hidden { get; set; }

            public int HiddenValue => this.Hidden;
        }

        [Fact]
        public void RecordedSetOfPrivatePropertyIsUndoneAndRedone()
        {
            var target = new Target();
            var history = new ActionManager(30);

            // Recording applies the action at once, as the next assertion shows.
            history.RecordAction(new SetPropertyAction(target, "Hidden", 5));
            Assert.Equal(5, target.HiddenValue);

            history.Undo();
            Assert.Equal(0, target.HiddenValue);
            Assert.True(history.CanRedo);

            history.Redo();
            Assert.Equal(5, target.HiddenValue);
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 1)]
        public void FollowingSetOfSamePropertyMergesOnlyWhenAllowed(bool allowMerge, int levelAfterOneUndo)
        {
            var target = new Target();
            var history = new ActionManager(30);

            history.RecordAction(new SetPropertyAction(target, "Level", 1));
            history.RecordAction(new SetPropertyAction(target, "Level", 2, allowMerge));
            Assert.Equal(2, target.Level);

            history.Undo();
            // With merging, the two sets form one step whose old value is 0, so one undo returns
            // to 0; without merging, the undo only goes back to 1.
            Assert.Equal(levelAfterOneUndo, target.Level);
        }

        [Fact]
        public void MultiActionIsOneStepAndOldestStepsFallOut()
        {
            var target = new Target();
            // A capacity of 1 keeps a single step: recording the MultiAction pushes out the set of
            // Hidden, so after undoing the MultiAction Hidden stays 7 and nothing is left to undo.
            var history = new ActionManager(1);

            history.RecordAction(new SetPropertyAction(target, "Hidden", 7));
            history.RecordAction(new MultiAction { new SetPropertyAction(target, "Level", 1), new SetPropertyAction(target, "Level", 2) });
            Assert.Equal(2, target.Level);

            history.Undo();
            Assert.Equal(0, target.Level);
            Assert.Equal(7, target.HiddenValue);
            Assert.False(history.CanUndo);
        }
    }
}
