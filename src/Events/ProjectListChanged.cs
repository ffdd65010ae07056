/*
 * Event arguments and handler delegate for a changed project list, passed as a string array.
 */
using System;

namespace SystemFrameworks.Events
{
    public delegate void ProjectListChangedEventHandler(
            object sender, ProjectListChanged e);
    public partial class ProjectListChanged : EventArgs
    {
        public string[] ProjectList { get; set; }
    }
}
