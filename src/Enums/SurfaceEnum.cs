using System;

namespace SystemFrameworks.Enums
{
    /// <summary>
    /// Represents the name of different results surfaces types
    /// </summary>
    [Serializable]
    public enum SurfaceEnum
    {
        /// <summary>
        /// None is -1, so the default zero means TerrainPlane rather than None.
        /// </summary>
        None = -1, 
        TerrainPlane = 0, 
        CutPlane = 1,      
        IsoSurface = 2
    }
}
