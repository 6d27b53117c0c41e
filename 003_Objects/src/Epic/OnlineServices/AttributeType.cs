/*
 * Four attribute value kinds, numbered 0 to 3 from Boolean to String.
 */
using System;

namespace Epic.OnlineServices
{
    public enum AttributeType
    {
        Boolean,
        Int64,
        Double,
        String
    }
}
