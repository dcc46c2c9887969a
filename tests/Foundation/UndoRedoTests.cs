/*
 * Checks undo items. PropertyUndoItem sets a property by name, CollectionUndoItem adds, inserts or
 * removes list entries, and GroupUndoItem runs a list of items. Execute reports Executed,
 * ChangeSkipped when nothing would change, or ChangeFailed when the change throws. Undo of an item
 * that changed nothing leaves the target as it is. Target's Size setter rejects negatives to
 * produce the failure case.
 */
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xunit;

namespace SIMULTAN.Tests.Foundation
{
    public class UndoRedoTests
    {
        private class Target
        {
            public string Name { get; set; }

            public int Size
            {
                get { return size; }
                set
                {
                    // This exception is what turns a negative Size into ChangeFailed.
                    if (value < 0)
                        throw new ArgumentOutOfRangeException(nameof(value));
                    size = value;
                }
            }
            private int size;
        }

        [Fact]
        public void PropertyItemExecutesUndoesAndRedoes()
        {
            var target = new Target { Name = "a" };
            var item = new PropertyUndoItem(target, nameof(Target.Name), "b");

            Assert.Equal(UndoExecutionResult.Executed, item.Execute());
            Assert.Equal("b", target.Name);
            item.Undo();
            Assert.Equal("a", target.Name);
            item.Redo();
            Assert.Equal("b", target.Name);
        }

        [Fact]
        public void ItemsThatChangedNothingDoNothingOnUndo()
        {
            var target = new Target { Name = "a", Size = 1 };
            var list = new List<string> { "x" };

            // Setting Name to the value it already has is skipped.
            var skipped = new PropertyUndoItem(target, nameof(Target.Name), "a");
            var failed = new PropertyUndoItem(target, nameof(Target.Size), -1);
            var notInList = CollectionUndoItem.Remove(list, "y");

            Assert.Equal(UndoExecutionResult.ChangeSkipped, skipped.Execute());
            Assert.Equal(UndoExecutionResult.ChangeFailed, failed.Execute());
            Assert.Equal(UndoExecutionResult.ChangeSkipped, notInList.Execute());
            Assert.Equal(1, target.Size);

            // The values change after Execute, so any restore by the Undo calls below would show.
            target.Name = "c";
            target.Size = 2;
            skipped.Undo();
            failed.Undo();
            notInList.Undo();

            Assert.Equal("c", target.Name);
            Assert.Equal(2, target.Size);
            Assert.Equal(new[] { "x" }, list);
        }

        [Fact]
        public void GroupExecutesInOrderAndUndoesAppliedItemsInReverse()
        {
            var target = new Target { Name = "a", Size = 1 };
            var list = new ObservableCollection<string> { "x", "y", "z" };

            var group = new GroupUndoItem(new List<IUndoItem>
            {
                CollectionUndoItem.Remove(list, "y"),
                CollectionUndoItem.Insert(list, "w", 0),
                new PropertyUndoItem(target, nameof(Target.Size), -5),
                new PropertyUndoItem(target, nameof(Target.Name), "a"),
            });
            // Items added after construction run last.
            group.Items.Add(CollectionUndoItem.Add(list, "y"));

            // A failed part outranks a skipped one
            Assert.Equal(UndoExecutionResult.ChangeFailed, group.Execute());
            // Remove y gives x,z; insert w at 0 gives w,x,z; Size −5 fails; Name "a" is skipped;
            // adding y gives w,x,z,y. Size stays 1.
            Assert.Equal(new[] { "w", "x", "z", "y" }, list);

            group.Undo();
            // Undo runs backwards: the appended y is removed, then w, and the removed y returns to
            // its old index 1.
            Assert.Equal(new[] { "x", "y", "z" }, list);
            Assert.Equal(1, target.Size);

            group.Redo();
            Assert.Equal(new[] { "w", "x", "z", "y" }, list);
        }

        [Fact]
        public void GroupOfAppliedItemsReportsExecuted()
        {
            var target = new Target { Name = "a" };
            var group = new GroupUndoItem();
            group.Items.Add(new PropertyUndoItem(target, nameof(Target.Name), "b"));
            group.Items.Add(new PropertyUndoItem(target, nameof(Target.Name), "c"));

            Assert.Equal(UndoExecutionResult.Executed, group.Execute());
            // Undo runs in reverse, c back to b and then b back to a; forward order would have
            // ended at b.
            group.Undo();
            Assert.Equal("a", target.Name);
        }
    }
}
