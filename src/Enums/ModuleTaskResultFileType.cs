/*
 * Kinds of task result file: HTML report, log, or GIF image.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum ModuleTaskResultFileType
    {
        HTML,
        Log,
        GIF
    }
}
