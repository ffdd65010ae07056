/*
 * Maps a ModulePropertiesState to a fixed user message.
 */
using System;

using SystemFrameworks.Enums;

namespace SystemFrameworks.DataObject
{
    public class ModulePropertiesStateMessage
    {
        private const String NOACTIVECLIMATOLOGY = "You must define a visible climatology in the Objects module!";
        private const String NOACTIVEWECS = "You must define a visible WECS in the Objects module!";
        private static String[] messages = { NOACTIVECLIMATOLOGY, NOACTIVEWECS };

        protected ModulePropertiesStateMessage()
        {
        }

        public static String GetMessage(ModulePropertiesState state)
        {
            // The state's integer value indexes the array, so only values 0 and 1 have a message
            // and any other throws IndexOutOfRangeException.
            return messages[(int)state];
        }
    }
}
