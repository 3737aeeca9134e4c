/*
 * Wraps a double so that multiplying a plain double by it raises the plain double to the wrapped
 * value's power.
 */
using System;

namespace Dbasic
{
    public struct DDouble
    {
        double d;

        public DDouble(double d)
        {
            this.d = d;
        }

        public static double operator *(double a, DDouble b)
        {
            // Example: 2.0 * new DDouble(3) gives Math.Pow(2, 3), which is 8.
            return Math.Pow(a, (double)b);
        }

        public static implicit operator double(DDouble m)
        {
            return m.d; // implicit conversion
        }
    }
}
