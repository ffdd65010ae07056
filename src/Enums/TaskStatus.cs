/*
 * Task lifecycle states: needs to run, completed, stopped with error, running.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum TaskStatus
    {
        NeedsToRun,
        CompletedOK,
        StoppedWithError,
        Running
    }
}
