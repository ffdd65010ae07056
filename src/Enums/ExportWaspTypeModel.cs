/*
 * WASP export extents numbered 1 to 3; zero is not a named member.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum ExportWaspTypeModel
    {
        CompleteGrid = 1,
        RefinementArea = 2,
        DefinedArea = 3
    }
}
