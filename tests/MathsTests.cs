/*
 * Tests for the maths helpers: composing and inverting displacements, a displacement's protobuf
 * round trip, band lookups in sorted level arrays, polygon area and nearest-value search. Each
 * test builds its inputs inline, and vectors are compared within 1e-4.
 */
using System.IO;
using CYTATOR.Syverio;
using CYTATOR.Syverio.Maths;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MathsTests
    {
        private static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, $"{expected} != {actual}");

        [Fact]
        public void DisplacementComposesInTheFirstFrame()
        {
            var d1 = new Displacement(new Vector3(1, 0, 0), Quaternion.Euler(0, 90, 0));
            var d2 = new Displacement(new Vector3(0, 0, 1), Quaternion.Euler(0, 90, 0));

            // d1's 90° turn about Y maps d2's offset (0,0,1) to (1,0,0), which is added to d1's
            // own (1,0,0) to give (2,0,0). The two 90° rotations add up to 180°.
            var composed = d1 * d2;
            AssertNear(new Vector3(2, 0, 0), composed.position);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0, 180, 0), composed.rotation) < 0.01f);

            var identity = d1 * d1.Inverse();
            AssertNear(Vector3.zero, identity.position);
            Assert.True(Quaternion.Angle(Quaternion.identity, identity.rotation) < 0.01f);
        }

        [Fact]
        public void DisplacementRoundTripsThroughProtobuf()
        {
            var displacement = new Displacement(new Vector3(0.5f, 1.25f, -2f), Quaternion.Euler(10, 20, 30));
            using var stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, new DisplacementSerializable(displacement));
            stream.Position = 0;

            var read = ProtoBuf.Serializer.Deserialize<DisplacementSerializable>(stream).ToDisplacement();
            Assert.Equal(displacement, read);
        }

        [Theory]
        [InlineData(-5f, 0, 0)]
        [InlineData(20f, 1, 1)]
        [InlineData(44.9f, 1, 2)]
        [InlineData(60f, 2, 3)]
        [InlineData(200f, 3, 3)]
        public void LevelLookupsFindTheBand(float level, int lower, int upper)
        {
            // The levels bound the bands. 44.9 lies between 20 and 45, so lower is 1 and upper is
            // 2. -5 is below every level, so both are 0, and 200 is above all, so both are 3. The
            // integer lookup gets the truncated level.
            float[] levels = { 0f, 20f, 45f, 90f };
            Assert.Equal(lower, levels.LowerNearIndex(level));
            Assert.Equal(upper, MathMiscf.UpperNearIndex(levels, level));
            Assert.Equal(lower, MathMisc.LowerNearIndex(new[] { 0, 20, 45, 90 }, (int)level));
        }

        [Fact]
        public void AreaOfAUnitSquareIsOne()
        {
            Assert.Equal(1f, MathMiscf.Area(new[] { Vector2.zero, Vector2.right, Vector2.one, Vector2.up }));
        }

        [Fact]
        public void ClosestToKeepsTheFirstOfTies()
        {
            // 15 is equally far from 10 and 20, so the expected index 1 shows that the earlier
            // value wins a tie.
            Assert.Equal(1, new[] { 0f, 10f, 20f }.ClosestTo(15f));
            Assert.Equal(2, new[] { 0f, 10f, 20f }.ClosestTo(100f));
        }
    }
}
