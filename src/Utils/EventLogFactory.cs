/*
 * Static holder for an EventLog property; the private constructor keeps the class from being
 * instantiated.
 */
using System;
using System.Diagnostics;

namespace SystemFrameworks.Utils
{
    public class EventLogFactory
    {
        private EventLogFactory() { }

        public static EventLog EventLog
        {
            get { 
                throw new ApplicationException("Not implemented"); 
            }
        }
    }
}
