/*
 * Lists the map projection systems a project can use, each member tagged with a readable
 * EnumMember text. EnumMember is read by data-contract serialization from
 * System.Runtime.Serialization, so when a value is written that way the text, not the member
 * identifier, is what appears. The underlying integers follow declaration order from 0, so
 * inserting a member in the middle shifts the number of every later member for anything stored as
 * an integer.
 */
using System;
using System.Runtime.Serialization;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum ProjectionSystemEnum
    {
        [EnumMember(Value = "")]
        NONE,
        /// <summary>
        /// This member has integer value 1 and carries the same EnumMember text "UTM" as the UTM
        /// member further down, which has value 44; the serialized text alone therefore does not
        /// show which of the two was written, while the integers do tell them apart.
        /// </summary>
        [EnumMember(Value = "UTM")]
        _UTM,
        [EnumMember(Value = "Austrian Grid")]
        AUSTRIAN_GRID,
        [EnumMember(Value = "Azimuthal Equidistant")]
        AZIMUTHAL_EQUIDISTANT,
        [EnumMember(Value = "British Grid")]
        BRITISH_GRID,
        [EnumMember(Value = "Croatia (TM)")]
        CROATIA_TM,
        [EnumMember(Value = "Dutch Grid (RD)")]
        DUTCH_GRID,
        [EnumMember(Value = "Gauss Boaga (Italia)")]
        GAUSSBOAGAITALIA,
        [EnumMember(Value = "Gauss Krueger (3 degree zones)")]
        GAUSS_KRUEGER_3_DEGREE_ZONES,
        [EnumMember(Value = "Gauss Krueger (6 degree zones)")]
        GAUSS_KRUEGER_6_DEGREE_ZONES,
        [EnumMember(Value = "Gauss Krueger Argentina")]
        GAUSS_KRUEGER_ARGENTINA,
        [EnumMember(Value = "Gauss Krueger (Croatia) - HDKS")]
        GAUSS_KRUEGER_CROATIAHDKS,
        [EnumMember(Value = "Gauss Krueger Slovenia")]
        GAUSS_KRUEGER_SLOVENIA,
        [EnumMember(Value = "Greek Grid")]
        GREEK_GRID,
        [EnumMember(Value = "India Zoned Grid")]
        INDIA_ZONED_GRID,
        [EnumMember(Value = "Irish Grid")]
        IRISH_GRID,
        [EnumMember(Value = "Israel Grid (New)")]
        ISRAEL_GRID_NEW,
        [EnumMember(Value = "Israel Grid (Old)")]
        ISRAEL_GRID_OLD,
        [EnumMember(Value = "Japanese Projection System")]
        JAPANESE_PROJECTION_SYSTEM,
        [EnumMember(Value = "Korea TM")]
        KOREA_TM,
        [EnumMember(Value = "Krovak")]
        KROVAK,
        [EnumMember(Value = "Mercator")]
        MERCATOR,
        [EnumMember(Value = "Minnesota County")]
        MINNESOTA_COUNTY,
        [EnumMember(Value = "Mollweide")]
        MOLLWEIDE,
        [EnumMember(Value = "MSTM (Mississippi Transverse Mercator")]
        MSTM_MISSISSIPPI_TRANSVERSE_MERCATOR,
        [EnumMember(Value = "MTM (Eastern Canada)")]
        MTM_EASTERN_CANADA,
        [EnumMember(Value = "Norwegian Transverse Mercator (NTM)")]
        NORWEGIAN_TRANSVERSE_MERCATOR_NTM,
        [EnumMember(Value = "New Zealand Map Grid")]
        NEW_ZEALAND_MAP_GRID,
        [EnumMember(Value = "New Zealand Transverse Mercator 2000")]
        NEW_ZEALAND_TM_2000,
        [EnumMember(Value = "Poland 1992/19")]
        POLAND_1992_19,
        [EnumMember(Value = "Poland 2000")]
        POLAND_2000,
        [EnumMember(Value = "RSO East Malaysia (Borneo)")]
        RSO_EAST_MALAYSIA_BORNEO,
        [EnumMember(Value = "RSO West Malaysia (Peninsular)")]
        RSO_WEST_MALAYSIA_PENINSULAR,
        [EnumMember(Value = "State Plane Coordinate System (NAD27)")]
        STATE_PLANE_COORDINATE_SYSTEM_NAD27,
        [EnumMember(Value = "State Plane Coordinate System (NAD83)")]
        STATE_PLANE_COORDINATE_SYSTEM_NAD83,
        [EnumMember(Value = "Swedish Grid (RT90)")]
        SWEDISH_GRID_RT90,
        [EnumMember(Value = "Swedish Grid (SWEREF99)")]
        SWEDISH_GRID_SWEREF_99,
        [EnumMember(Value = "Swiss Grid")]
        SWISS_GRID,
        [EnumMember(Value = "Swiss Grid (LV95)")]
        SWISS_GRID_LV_95,
        [EnumMember(Value = "System 1965 (Uklad 1965) [Poland]")]
        SYSTEM_1965,
        [EnumMember(Value = "Transverse Mercator")]
        TRANSVERSE_MERCATOR,
        [EnumMember(Value = "Transverse Mercator (South-Orientated)")]
        TRANSVERSE_MERCATOR_SOUTH_ORIENTATED,
        [EnumMember(Value = "Trinidad Grid")]
        TRINIDAD_GRID,
        [EnumMember(Value = "Two Point Equidistant")]
        TWO_POINT_EQUIDISTANT,
        /// <summary>
        /// Integer value 44; shares its "UTM" text with _UTM, value 1.
        /// </summary>
        [EnumMember(Value = "UTM")]
        UTM,
        [EnumMember(Value = "UTM (Italia)")]
        UTM_ITALIA,
        [EnumMember(Value = "Wisconsin County Reference System (WISCRS)")]
        WISCONSIN_COUNTY,
        [EnumMember(Value = "WTM83/91 (Wisc Transverse Mercator)")]
        WTM83_91
    }    
}
