/*
 * Unit tests for QuariLix.Collections. They cover how ListKeyValue.Add accepts or refuses pairs in
 * each UniquenessMode, lookups by key and conversion to a dictionary, each RandomList drawing type
 * and its exceptions, and ShufflingHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Collections;
using Xunit;

namespace GCAF.Tests
{
    public class CollectionsTests
    {
        /// <summary>
        /// Each row adds to a list already holding ("a", 1). UniquePairs refuses only that exact
        /// pair, UniqueKeys refuses any "a", UniqueValues refuses any 1, and AllowRepetitions
        /// accepts everything.
        /// </summary>
        [Theory]
        [InlineData(UniquenessMode.AllowRepetitions, "a", 1, true)]
        [InlineData(UniquenessMode.UniquePairs, "a", 1, false)]
        [InlineData(UniquenessMode.UniquePairs, "a", 2, true)]
        [InlineData(UniquenessMode.UniqueKeys, "a", 2, false)]
        [InlineData(UniquenessMode.UniqueKeys, "b", 1, true)]
        [InlineData(UniquenessMode.UniqueValues, "b", 1, false)]
        [InlineData(UniquenessMode.UniqueValues, "a", 2, true)]
        public void ListKeyValueAddFollowsItsMode(UniquenessMode mode, string key, int value, bool accepted)
        {
            var list = new ListKeyValue<string, int>(mode) { { "a", 1 } };
            if (accepted)
            {
                list.Add(key, value);
                Assert.Equal(2, list.Count);
            }
            else
            {
                Assert.Throws<ArgumentException>(() => list.Add(key, value));
                // A refused Add leaves the list exactly as it was.
                Assert.Equal(new[] { new KeyValuePair<string, int>("a", 1) }, list.ToList());
            }
        }

        [Fact]
        public void ListKeyValueGetsRemovesAndConvertsByKey()
        {
            var list = new ListKeyValue<string, int>(UniquenessMode.AllowRepetitions) { { "a", 1 }, { "b", 2 }, { "a", 3 } };
            Assert.Equal(new[] { 1, 3 }, list.GetValues("a"));
            Assert.True(list.ContainsPair("a", 3));
            Assert.False(list.ContainsPair("b", 3));
            // Key "a" appears twice, so ToDictionary fails. Assert.Throws demands the exact type,
            // so this must be a plain Exception, not a subclass.
            Assert.Throws<Exception>(() => list.ToDictionary());

            // With the duplicate key gone, only "b" remains and the conversion succeeds.
            list.RemoveAll("a");
            Assert.Equal(new[] { "b" }, list.Keys);
            Assert.Equal(2, list.ToDictionary()["b"]);
        }

        [Fact]
        public void RandomListWithoutReturnsDrawsEveryValueOnceThenThrows()
        {
            var list = new RandomList<int>(new[] { 1, 2, 3, 4 }, DrawingType.DrawingWithNoReturns, 7);
            var drawn = Enumerable.Range(0, 4).Select(i => list.GetNextElement()).ToList();
            Assert.Equal(new[] { 1, 2, 3, 4 }, drawn.OrderBy(x => x));
            Assert.Equal(0, list.DrawingLeftCount);
            Assert.Throws<AllValuesAleadyDrawnException>(() => list.GetNextElement());

            // A second list with the same seed, 7, must draw the same order.
            var again = new RandomList<int>(new[] { 1, 2, 3, 4 }, DrawingType.DrawingWithNoReturns, 7);
            Assert.Equal(drawn, Enumerable.Range(0, 4).Select(i => again.GetNextElement()));
        }

        [Fact]
        public void RandomListOtherDrawingTypes()
        {
            var inOrder = new RandomList<string>(new[] { "x", "y" }, DrawingType.Sequentualy);
            Assert.Equal("x", inOrder.GetNextElement());
            Assert.Equal("y", inOrder.GetNextElement());

            var withReturns = new RandomList<string>(new[] { "x", "y" }, DrawingType.DrawingWithReturns, 1);
            for (int i = 0; i < 10; i++) Assert.Contains(withReturns.GetNextElement(), new[] { "x", "y" });
            // -1 marks a list drawn with returns, which never runs out.
            Assert.Equal(-1, withReturns.DrawingLeftCount);

            // SelectedValue needs SelectedIndex set first and then returns that element on every
            // call.
            var selected = new RandomList<string>(new[] { "x", "y" }, DrawingType.SelectedValue);
            Assert.Throws<SelectedIndexNotSetException>(() => selected.GetNextElement());
            selected.SelectedIndex = 1;
            Assert.Equal("y", selected.GetNextElement());
            Assert.Equal("y", selected.GetNextElement());

            Assert.Throws<NoValuesProvidedException>(() => new RandomList<string>(null));
        }

        [Fact]
        public void ShufflingKeepsTheItemsAndSwapChecksIndexes()
        {
            var array = Enumerable.Range(0, 20).ToArray();
            // Shuffling may reorder the array but must keep every value exactly once.
            ShufflingHelper.ShuffleArray(array, new Random(3));
            Assert.Equal(Enumerable.Range(0, 20), array.OrderBy(x => x));

            var pair = new[] { 1, 2 };
            ShufflingHelper.SwapElements(pair, 0, 1);
            Assert.Equal(new[] { 2, 1 }, pair);
            // Index 2 is past the end of a two-element array, and -1 is before its start.
            Assert.Throws<ArgumentOutOfRangeException>(() => ShufflingHelper.SwapElements(pair, 0, 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => ShufflingHelper.SwapElements(pair, -1, 0));
        }
    }
}
