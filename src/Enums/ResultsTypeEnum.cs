/*
 * Results normalisation mode, shown and edited via ResultsTypeEnumConverter: none, by reference
 * objects, or by scalar.
 */
using System;
using System.ComponentModel;
using SystemFrameworks.Editor;

namespace SystemFrameworks.Enums
{
    [Serializable]
    [TypeConverter(typeof(ResultsTypeEnumConverter))]
    public enum ResultsTypeEnum
    {
        NotNormalised,
        NormaliseReferenceObjects,
        NormaliseScalar
    }
}
