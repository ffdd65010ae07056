using System;

namespace SystemFrameworks.Enums
{
    /// <summary>
    /// Represents the name of different objects types
    /// </summary>
    [Serializable]
    public enum ObjectType
    {
        /// <summary>
        /// Value 8 has no member, so DynamicLineMidPoint is 9. Keep the explicit numbers when
        /// adding members.
        /// </summary>
        WECS = 0
        , Climatology = 1
        , Geometrical = 2
        , TransferredClimatology = 3
        , TerrainCutPlane = 4
        , CutPlane = 5
        , IsoSurface = 6
        , SweptArea = 7
        , DynamicLineMidPoint = 9
    };
}
