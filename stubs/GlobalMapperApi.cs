// Stand-in for the Global Mapper API (EvbeRen.GM.API), the native GIS library that the program
// calls through P/Invoke. It is managed code with no native library behind it, and it knows only
// the projections this program asks it for: WGS 84 / UTM zones north (EPSG 326zz) and south
// (EPSG 327zz, negative zones) and geographic WGS 84 (EPSG 4326). Other codes are not loaded.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EvbeRen.GM.API
{
    public static class Commands
    {
        /// <summary> Coordinate systems of objects and grids; Reference is the global system. </summary>
        public enum CoordinateSystem
        {
            Local = 1,
            Reference = 3
        }
    }

    public enum UNIT
    {
        METERS
    }

    /// <summary> Horizontal datums, numbered as the EnumMember codes of DatumEnum. </summary>
    public enum DATUM
    {
        WGS_84 = 23
    }

    public enum PROJATTR
    {
        ZONE
    }

    /// <summary> Projection systems; 0 is no projection loaded. </summary>
    public enum PROJSYS
    {
        GEOGRAPHIC = 1,
        AUSTRIAN_GRID,
        AZIMUTHAL_EQUIDISTANT,
        BRITISH_GRID,
        CROATIA_TM,
        DUTCH_GRID,
        GAUSSBOAGAITALIA,
        GAUSS_KRUEGER_3_DEGREE_ZONES,
        GAUSS_KRUEGER_6_DEGREE_ZONES,
        GAUSS_KRUEGER_ARGENTINA,
        GAUSS_KRUEGER_CROATIAHDKS,
        GAUSS_KRUEGER_SLOVENIA,
        GREEK_GRID,
        INDIA_ZONED_GRID,
        IRISH_GRID,
        ISRAEL_GRID_NEW,
        ISRAEL_GRID_OLD,
        JAPANESE_PROJECTION_SYSTEM,
        KOREA_TM,
        KROVAK,
        MERCATOR,
        MINNESOTA_COUNTY,
        MOLLWEIDE,
        MSTM_MISSISSIPPI_TRANSVERSE_MERCATOR,
        MTM_EASTERN_CANADA,
        NORWEGIAN_TRANSVERSE_MERCATOR_NTM,
        NEW_ZEALAND_MAP_GRID,
        NEW_ZEALAND_TM_2000,
        POLAND_1992_19,
        POLAND_2000,
        RSO_EAST_MALAYSIA_BORNEO,
        RSO_WEST_MALAYSIA_PENINSULAR,
        STATE_PLANE_COORDINATE_SYSTEM_NAD27,
        STATE_PLANE_COORDINATE_SYSTEM_NAD83,
        SWEDISH_GRID_RT90,
        SWEDISH_GRID_SWEREF_99,
        SWISS_GRID,
        SWISS_GRID_LV_95,
        SYSTEM_1965,
        TRANSVERSE_MERCATOR,
        TRANSVERSE_MERCATOR_SOUTH_ORIENTATED,
        TRINIDAD_GRID,
        TWO_POINT_EQUIDISTANT,
        UTM,
        UTM_ITALIA,
        WISCONSIN_COUNTY,
        WTM83_91
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct GM_ProjAttrValue_t
    {
        public PROJATTR mAttr;
        public double mValue;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct GM_Projection_t
    {
        public PROJSYS mProjSys;
        public DATUM mDatum;
        public UNIT mUnit;
        public uint mNumAttrs;
        public GM_ProjAttrValue_t mAttr1;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct GM_AttrValue_t
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string mName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string mVal;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct GM_LayerInfo_t
    {
        public IntPtr mMetadataList;
        public uint mMetadataListSize;
    }

    public static class GlobalMapperDLL
    {
        private const int ERROR_NONE = 0;
        private const int ERROR_UNKNOWN_PROJECTION = 1;

        private const uint EPSG_WGS84_GEOGRAPHIC = 4326;
        private const uint EPSG_WGS84_UTM_NORTH = 32600;
        private const uint EPSG_WGS84_UTM_SOUTH = 32700;

        // Unmanaged layer info blocks handed out, with their metadata lists, until closed.
        private static readonly Dictionary<IntPtr, IntPtr> Layers = new Dictionary<IntPtr, IntPtr>();

        /// <summary>
        /// Fills the projection for an EPSG code; an unknown code returns an error and leaves the
        /// projection as it was.
        /// </summary>
        public static int GM_LoadProjectionFromEPSGCode(uint epsgCode, ref GM_Projection_t projection)
        {
            int zone;
            if (epsgCode == EPSG_WGS84_GEOGRAPHIC)
            {
                projection.mProjSys = PROJSYS.GEOGRAPHIC;
                zone = 0;
            }
            else if (epsgCode > EPSG_WGS84_UTM_NORTH && epsgCode <= EPSG_WGS84_UTM_NORTH + 60)
            {
                projection.mProjSys = PROJSYS.UTM;
                zone = (int)(epsgCode - EPSG_WGS84_UTM_NORTH);
            }
            else if (epsgCode > EPSG_WGS84_UTM_SOUTH && epsgCode <= EPSG_WGS84_UTM_SOUTH + 60)
            {
                projection.mProjSys = PROJSYS.UTM;
                zone = -(int)(epsgCode - EPSG_WGS84_UTM_SOUTH);
            }
            else
                return ERROR_UNKNOWN_PROJECTION;

            projection.mDatum = DATUM.WGS_84;
            projection.mUnit = UNIT.METERS;
            projection.mNumAttrs = 1;
            projection.mAttr1 = new GM_ProjAttrValue_t { mAttr = PROJATTR.ZONE, mValue = zone };
            return ERROR_NONE;
        }

        /// <summary>
        /// Creates an empty layer in the projection; its metadata holds EPSG_CODE when the
        /// projection has one.
        /// </summary>
        public static IntPtr GM_CreateCustomVectorLayer(string description, ref GM_Projection_t projection)
        {
            var metadata = new List<GM_AttrValue_t>();
            uint epsgCode = GetEPSGCode(projection);
            if (epsgCode != 0)
                metadata.Add(new GM_AttrValue_t { mName = "EPSG_CODE", mVal = epsgCode.ToString() });

            int size = Marshal.SizeOf(typeof(GM_AttrValue_t));
            IntPtr list = Marshal.AllocHGlobal(Math.Max(1, size * metadata.Count));
            for (int i = 0; i < metadata.Count; i++)
                Marshal.StructureToPtr(metadata[i], list + i * size, false);

            var info = new GM_LayerInfo_t { mMetadataList = list, mMetadataListSize = (uint)metadata.Count };
            IntPtr layer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(GM_LayerInfo_t)));
            Marshal.StructureToPtr(info, layer, false);
            lock (Layers)
                Layers.Add(layer, list);
            return layer;
        }

        public static IntPtr GM_GetLayerInfo(IntPtr layer)
        {
            lock (Layers)
                return Layers.ContainsKey(layer) ? layer : IntPtr.Zero;
        }

        public static int GM_CloseLayer(IntPtr layer)
        {
            IntPtr list;
            lock (Layers)
            {
                if (!Layers.TryGetValue(layer, out list))
                    return ERROR_UNKNOWN_PROJECTION;
                Layers.Remove(layer);
            }
            var info = (GM_LayerInfo_t)Marshal.PtrToStructure(layer, typeof(GM_LayerInfo_t));
            int size = Marshal.SizeOf(typeof(GM_AttrValue_t));
            for (int i = 0; i < info.mMetadataListSize; i++)
                Marshal.DestroyStructure(list + i * size, typeof(GM_AttrValue_t));
            Marshal.FreeHGlobal(list);
            Marshal.FreeHGlobal(layer);
            return ERROR_NONE;
        }

        private static uint GetEPSGCode(GM_Projection_t projection)
        {
            if (projection.mDatum != DATUM.WGS_84)
                return 0;
            int zone = (int)projection.mAttr1.mValue;
            if (projection.mProjSys == PROJSYS.GEOGRAPHIC)
                return EPSG_WGS84_GEOGRAPHIC;
            if (projection.mProjSys == PROJSYS.UTM && zone >= 1 && zone <= 60)
                return EPSG_WGS84_UTM_NORTH + (uint)zone;
            if (projection.mProjSys == PROJSYS.UTM && zone <= -1 && zone >= -60)
                return EPSG_WGS84_UTM_SOUTH + (uint)(-zone);
            return 0;
        }
    }
}
