/*
 * Translates between the projection names the program stores and the Global Mapper PROJSYS values
 * through one fixed table of name and system pairs. Both lookups scan the table in order and
 * return the first matching row. The empty name stands for no projection and pairs with
 * GEOGRAPHIC. ProjectionItem is an immutable pair. Projections holds no instance state, so every
 * instance gives the same answers from the shared static table.
 */
using System.Collections.Generic;
using System.Linq;
using EvbeRen.GM.API;

namespace EvbeRen.Breeze.Gui.Common.Models
{
    /// <summary>
    /// A projection system as it is named in the program (the EnumMember text of
    /// ProjectionSystemEnum) and in the Global Mapper API.
    /// </summary>
    public class ProjectionItem
    {
        /// <summary>
        /// Both values are set only here, and the private setters leave no way to change them
        /// later.
        /// </summary>
        public ProjectionItem(string name, PROJSYS projection)
        {
            Name = name;
            Projection = projection;
        }

        /// <summary>
        /// The text exactly as the table holds it. Lookups compare it with ordinal, case-sensitive
        /// equality, so "utm" does not find "UTM".
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The Global Mapper system that the name stands for.
        /// </summary>
        public PROJSYS Projection { get; private set; }
    }

    /// <summary>
    /// Maps the projection systems of ProjectionSystemEnum to those of the Global Mapper API and
    /// back. No projection ("") is the geographic system. A name or system that is not listed
    /// throws.
    /// </summary>
    public class Projections
    {
        /// <summary>
        /// Built once for the type and shared by all instances. Every PROJSYS member from
        /// GEOGRAPHIC to WTM83_91 has exactly one row, and no two rows share a name, so the two
        /// lookups invert each other. For example, Get("UTM").Projection is PROJSYS.UTM, and
        /// Get(PROJSYS.UTM).Name is "UTM" again. The value 0, no projection loaded, has no row.
        /// </summary>
        private static readonly List<ProjectionItem> Items = new List<ProjectionItem>
        {
            new ProjectionItem("", PROJSYS.GEOGRAPHIC),
            new ProjectionItem("Austrian Grid", PROJSYS.AUSTRIAN_GRID),
            new ProjectionItem("Azimuthal Equidistant", PROJSYS.AZIMUTHAL_EQUIDISTANT),
            new ProjectionItem("British Grid", PROJSYS.BRITISH_GRID),
            new ProjectionItem("Croatia (TM)", PROJSYS.CROATIA_TM),
            new ProjectionItem("Dutch Grid (RD)", PROJSYS.DUTCH_GRID),
            new ProjectionItem("Gauss Boaga (Italia)", PROJSYS.GAUSSBOAGAITALIA),
            new ProjectionItem("Gauss Krueger (3 degree zones)", PROJSYS.GAUSS_KRUEGER_3_DEGREE_ZONES),
            new ProjectionItem("Gauss Krueger (6 degree zones)", PROJSYS.GAUSS_KRUEGER_6_DEGREE_ZONES),
            new ProjectionItem("Gauss Krueger Argentina", PROJSYS.GAUSS_KRUEGER_ARGENTINA),
            new ProjectionItem("Gauss Krueger (Croatia) - HDKS", PROJSYS.GAUSS_KRUEGER_CROATIAHDKS),
            new ProjectionItem("Gauss Krueger Slovenia", PROJSYS.GAUSS_KRUEGER_SLOVENIA),
            new ProjectionItem("Greek Grid", PROJSYS.GREEK_GRID),
            new ProjectionItem("India Zoned Grid", PROJSYS.INDIA_ZONED_GRID),
            new ProjectionItem("Irish Grid", PROJSYS.IRISH_GRID),
            new ProjectionItem("Israel Grid (New)", PROJSYS.ISRAEL_GRID_NEW),
            new ProjectionItem("Israel Grid (Old)", PROJSYS.ISRAEL_GRID_OLD),
            new ProjectionItem("Japanese Projection System", PROJSYS.JAPANESE_PROJECTION_SYSTEM),
            new ProjectionItem("Korea TM", PROJSYS.KOREA_TM),
            new ProjectionItem("Krovak", PROJSYS.KROVAK),
            new ProjectionItem("Mercator", PROJSYS.MERCATOR),
            new ProjectionItem("Minnesota County", PROJSYS.MINNESOTA_COUNTY),
            new ProjectionItem("Mollweide", PROJSYS.MOLLWEIDE),
            new ProjectionItem("MSTM (Mississippi Transverse Mercator", PROJSYS.MSTM_MISSISSIPPI_TRANSVERSE_MERCATOR),
            new ProjectionItem("MTM (Eastern Canada)", PROJSYS.MTM_EASTERN_CANADA),
            new ProjectionItem("Norwegian Transverse Mercator (NTM)", PROJSYS.NORWEGIAN_TRANSVERSE_MERCATOR_NTM),
            new ProjectionItem("New Zealand Map Grid", PROJSYS.NEW_ZEALAND_MAP_GRID),
            new ProjectionItem("New Zealand Transverse Mercator 2000", PROJSYS.NEW_ZEALAND_TM_2000),
            new ProjectionItem("Poland 1992/19", PROJSYS.POLAND_1992_19),
            new ProjectionItem("Poland 2000", PROJSYS.POLAND_2000),
            new ProjectionItem("RSO East Malaysia (Borneo)", PROJSYS.RSO_EAST_MALAYSIA_BORNEO),
            new ProjectionItem("RSO West Malaysia (Peninsular)", PROJSYS.RSO_WEST_MALAYSIA_PENINSULAR),
            new ProjectionItem("State Plane Coordinate System (NAD27)", PROJSYS.STATE_PLANE_COORDINATE_SYSTEM_NAD27),
            new ProjectionItem("State Plane Coordinate System (NAD83)", PROJSYS.STATE_PLANE_COORDINATE_SYSTEM_NAD83),
            new ProjectionItem("Swedish Grid (RT90)", PROJSYS.SWEDISH_GRID_RT90),
            new ProjectionItem("Swedish Grid (SWEREF99)", PROJSYS.SWEDISH_GRID_SWEREF_99),
            new ProjectionItem("Swiss Grid", PROJSYS.SWISS_GRID),
            new ProjectionItem("Swiss Grid (LV95)", PROJSYS.SWISS_GRID_LV_95),
            new ProjectionItem("System 1965 (Uklad 1965) [Poland]", PROJSYS.SYSTEM_1965),
            new ProjectionItem("Transverse Mercator", PROJSYS.TRANSVERSE_MERCATOR),
            new ProjectionItem("Transverse Mercator (South-Orientated)", PROJSYS.TRANSVERSE_MERCATOR_SOUTH_ORIENTATED),
            new ProjectionItem("Trinidad Grid", PROJSYS.TRINIDAD_GRID),
            new ProjectionItem("Two Point Equidistant", PROJSYS.TWO_POINT_EQUIDISTANT),
            new ProjectionItem("UTM", PROJSYS.UTM),
            new ProjectionItem("UTM (Italia)", PROJSYS.UTM_ITALIA),
            new ProjectionItem("Wisconsin County Reference System (WISCRS)", PROJSYS.WISCONSIN_COUNTY),
            new ProjectionItem("WTM83/91 (Wisc Transverse Mercator)", PROJSYS.WTM83_91)
        };

        /// <summary>
        /// Finds the row by its stored name, so Get("Swiss Grid (LV95)") returns the
        /// SWISS_GRID_LV_95 row. Get("") returns the geographic row.
        /// </summary>
        public ProjectionItem Get(string name)
        {
            // A name not in the table, null included, matches no row, and First throws
            // InvalidOperationException.
            return Items.First(item => item.Name == name);
        }

        /// <summary>
        /// The reverse lookup. PROJSYS.GEOGRAPHIC gives the empty name, while (PROJSYS)0 matches no
        /// row and throws like an unknown name.
        /// </summary>
        public ProjectionItem Get(PROJSYS projection)
        {
            // Enum members compare by their numeric value, so an integer cast to PROJSYS finds the
            // same row as the named member.
            return Items.First(item => item.Projection == projection);
        }
    }
}
