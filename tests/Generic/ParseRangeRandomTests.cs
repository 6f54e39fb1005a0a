/*
 * Checks the parse helpers for numbers, enums and int and float ranges, the range arithmetic, and
 * the random helpers for ranges, weights, enums and shuffling. The random tests seed System.Random
 * with 7 and loop, so each bound must hold over many draws, not just one.
 */
using System;
using System.Linq;
using DRARITEC.Generic;
using DRARITEC.Generic.Extensions;
using Xunit;
using Assert = Xunit.Assert;
using Range = DRARITEC.Generic.Range;
using Weighted = DRARITEC.Generic.Tuple<string, int>;

namespace Tests.Generic
{
    public class ParseRangeRandomTests
    {
        private enum Suit { Hearts, Spades, Clubs }

        [Fact]
        public void ParsesNumbersAndRanges()
        {
            // Surrounding spaces are trimmed and ',' is accepted as the decimal sign.
            Assert.Equal(1.5f, Parse.ToFloat(" 1,5 "));
            Assert.Equal(-1000.0, Parse.ToDouble("-1e3"));
            // ToEnum matches names regardless of case, and ToEnumFromInt maps a number to the
            // member with that value, 1 being Spades.
            Assert.Equal(Suit.Clubs, Parse.ToEnum<Suit>("clubs"));
            Assert.Equal(Suit.Spades, Parse.ToEnumFromInt<Suit>("1"));

            // Bounds are sorted, so (7;2) gives 2..7, a single number gives a one-value range, and
            // a fractional bound is rejected.
            var range = Range.Parse("(7;2)");
            Assert.Equal(new[] { 2, 7 }, new[] { range.Lower, range.Upper });
            range = Range.Parse("3");
            Assert.Equal(new[] { 3, 3 }, new[] { range.Lower, range.Upper });
            Assert.Throws<FormatException>(() => Range.Parse("1.5-3"));

            Assert.Equal(new FloatRange(0.5f, 2), FloatRange.Parse("0.5-2"));
            // The text of a reversed range must parse back to the sorted 2..6.
            Assert.Equal(new FloatRange(2, 6), FloatRange.Parse(new FloatRange(6, 2).ToString()));
            Assert.Throws<FormatException>(() => FloatRange.Parse("1;2;3"));
            // Lerp extrapolates past 1: 2 + (6 − 2) × 1.5 = 8; Clamp caps 9 at the upper bound 6.
            Assert.Equal(8f, new FloatRange(2, 6).Lerp(1.5f));
            Assert.Equal(6f, new FloatRange(2, 6).Clamp(9));
            // Ranges that share only an end point still count as intersecting.
            Assert.True(new FloatRange(0, 1).Intersect(new FloatRange(1, 2)));
        }

        [Fact]
        public void RandomValuesStayInRangeOnSeededRandom()
        {
            var random = new Random(7);
            for (var i = 0; i < 50; i++)
            {
                var value = new Range(1, 3).Random(random);
                // Range(1, 3) only yields 1 or 2, so its upper bound is left out, as the float
                // draw below stays under 6.
                Assert.InRange(value, 1, 2);
                var f = new FloatRange(2, 6).GetRandom(random);
                Assert.True(f >= 2 && f < 6);
                // The weight function is zero except at 4, so the weighted pick over 0..9 must
                // always give 4; Enum with only Clubs weighted works the same way.
                Assert.Equal(4, random.Range(0, 10, x => x == 4 ? 1 : 0));
                Assert.Equal(Suit.Clubs, random.Enum<Suit>(s => s == Suit.Clubs ? 5 : 0));
            }
            // A range with equal bounds returns that single value.
            Assert.Equal(5f, new FloatRange(5, 5).GetRandom(random));
            // Sixty unweighted draws must cover all three Suit members.
            Assert.Equal(3, Enumerable.Range(0, 60).Select(_ => random.Enum<Suit>()).Distinct().Count());
        }

        [Fact]
        public void WeightedPickAndShuffle()
        {
            var weighted = new[] { new Weighted("a", 3), new Weighted("none", 0), new Weighted("b", 1) };
            // Weights stack up: a covers 0..2 and b covers 3, so 2 picks a, 3 picks b, and 4 is
            // past the total of 4, giving null; the zero-weight entry never matches.
            Assert.Equal("a", RandomUtils.GetValueForRangeOrDefault(weighted, 2));
            Assert.Equal("b", RandomUtils.GetValueForRangeOrDefault(weighted, 3));
            Assert.Null(RandomUtils.GetValueForRangeOrDefault(weighted, 4));
            // Zero-weight entries are never picked, and a list holding only zero weights gives
            // null.
            Assert.Equal("b", RandomUtils.GetRandomWeightedValue(new[] { weighted[1], weighted[2] }));
            Assert.Null(RandomUtils.GetRandomWeightedValue(new[] { weighted[1] }));

            var items = Enumerable.Range(0, 100).ToArray();
            items.Shuffle();
            // A shuffle of 100 items that keeps their order is vanishingly unlikely, and sorting
            // back shows no item was lost or repeated.
            Assert.NotEqual(Enumerable.Range(0, 100), items);
            Assert.Equal(Enumerable.Range(0, 100), items.OrderBy(x => x));
            Assert.Contains(items.RandomElement(), items);
        }
    }
}
