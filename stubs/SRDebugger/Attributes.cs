// Stand-in for SRDebugger's options attributes: they only mark SROptions members.
using System;

namespace SRDebugger
{
    public class IncrementAttribute : Attribute
    {
        public IncrementAttribute(double increment) { }
    }

    public class NumberRangeAttribute : Attribute
    {
        public NumberRangeAttribute(double min, double max) { }
    }

    public class SortAttribute : Attribute
    {
        public SortAttribute(int priority) { }
    }
}
