/*
 * Serializable choice between the terrain model and the field model.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum ModelEnum
    {
        Terrain, Field
    }
}
