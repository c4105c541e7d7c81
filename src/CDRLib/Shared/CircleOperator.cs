/*
 * Gives one shared, immutable object for each circle/operator pair. The static constructor builds
 * all 24 × 17 of them up front, and Get picks one by index, so equality can be by reference and
 * the hash is the index.
 */
using System;

namespace CDRLib.Shared
{
    public class CircleOperator : IEquatable<CircleOperator>
    {
        public const int NA = -1;
        public const string NA_STR = "N/A";

        private static readonly CircleOperator[] Cache;

        static CircleOperator()
        {
            Cache = new CircleOperator[CDRLib.Shared.Circle.NUM_CIRCLES * CDRLib.Shared.Operator.NUM_OPERATORS];
            var k = 0;
            for (var i = 0; i < CDRLib.Shared.Circle.NUM_CIRCLES; i++)
            {
                for (var j = 0; j < CDRLib.Shared.Operator.NUM_OPERATORS; j++)
                {
                    // k++ passes the current slot as the hash before advancing, so each object's
                    // hash equals its cache index, circle × 17 + operator.
                    Cache[k] = new CircleOperator(i, j, k++);
                }
            }
            Unknown = Cache[0];
        }

        public static readonly CircleOperator Unknown;

        public readonly int Circle, Operator;
        private readonly string S;
        private readonly int Hash;

        private CircleOperator(int circle, int @operator, int hash)
        {
            Circle = circle;
            Operator = @operator;
            Hash = hash;
            S = CDRLib.Shared.Circle.Circles[circle] + ", " + CDRLib.Shared.Operator.Operators[@operator];
        }

        public static CircleOperator Get(int circle, int @operator)
        {
            // There is no range check, so both codes must already be in range. Example: Get(5, 2)
            // reads slot 87, "Delhi, Airtel".
            return Cache[circle * CDRLib.Shared.Operator.NUM_OPERATORS + @operator];
        }

        public bool Equals(CircleOperator other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override string ToString()
        {
            return S;
        }

        public override int GetHashCode()
        {
            return Hash;
        }
    }
}
