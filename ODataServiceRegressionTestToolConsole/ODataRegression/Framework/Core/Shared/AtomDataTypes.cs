/*
 * Internal enumeration of fifteen primitive data type names, listed alphabetically from Binary to
 * Time.
 */
using System;

namespace ODataRegression.Framework.Core.Shared
{
    enum AtomDataTypes
    {
        Binary,
        Boolean,
        Byte,
        DateTime,
        DateTimeOffset,
        Decimal,
        Double,
        Float,
        Guid,
        Int16,
        Int32,
        Int64,
        SByte,
        String,
        Time
    }
}
