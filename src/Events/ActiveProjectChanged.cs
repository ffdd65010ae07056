/*
 * Event data that carries a project name: the name is set once in the constructor and read back
 * through a get-only property, and nothing else in the class changes it.
 */
using System;

namespace SystemFrameworks.Events
{
    /// <summary>
    /// Specific EventArgs implementations.
    /// </summary>
    public partial class ActiveProjectChanged : EventArgs
    {
        #region Members

        private string projectName;

        #endregion

        #region Constructor(s)

        public ActiveProjectChanged(string projectName)
        {
            // The name is stored as given, including null or empty.
            this.projectName = projectName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The corresponding project name.
        /// </summary>
        public string ProjectName
        {
            get
            {
                return this.projectName;
            }
        }
        #endregion
    }

}
