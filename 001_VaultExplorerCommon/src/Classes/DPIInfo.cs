/*
 * Holds a horizontal and a vertical DPI value, or a scale factor when IsFactor is set, and scales
 * lengths by multiplying them; for example X 1.5 turns 100 into 150. Multiply and Divide return
 * new instances that keep IsFactor.
 */
namespace VaultExplorer.Common.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public struct DPIInfo : IEqualityComparer<DPIInfo>
    {
        public static DPIInfo Create(double x, double y, bool isFactor) => new DPIInfo(x, y, isFactor);

        DPIInfo(double x, double y, bool isFactor)
        {
            this.X = x;
            this.Y = y;
            this.IsFactor = isFactor;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public bool IsFactor { get; private set; }

        public double ScaleToDpiX(double x)
            => this.X * x;

        public double ScaleToDpiY(double y)
            => this.Y * y;

        public DPIInfo Multiply(double value)
            => Create(this.X * value, this.Y * value, this.IsFactor);

        public DPIInfo Divide(double value)
            => Create(this.X / value, this.Y / value, this.IsFactor);

        public override int GetHashCode() => this.GetHashCode(this);
        public override bool Equals(object o)
        {
            if (o == null)
            {
                return false;
            }

            if (!(o is DPIInfo))
            {
                return false;
            }

            return this.Equals(this, (DPIInfo)o);
        }

        public override string ToString()
            => $"DPI(X:{this.X}, Y:{this.Y})";

        /// <summary>
        /// Values within 0.001 count as equal, so X 1.0 matches 1.0005; IsFactor must match
        /// exactly.
        /// </summary>
        public bool Equals(DPIInfo a, DPIInfo b)
            => Math.Abs(a.X - b.X) < 0.001 && Math.Abs(a.Y - b.Y) < 0.001 && a.IsFactor == b.IsFactor;

        /// <summary>
        /// The XOR of the X and Y hashes is ORed with the IsFactor hash, since ^ binds tighter than
        /// |.
        /// </summary>
        public int GetHashCode(DPIInfo obj)
            => obj.X.GetHashCode() ^ obj.Y.GetHashCode() | obj.IsFactor.GetHashCode();
    }
}
