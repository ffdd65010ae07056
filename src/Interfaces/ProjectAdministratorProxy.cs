namespace SystemFrameworks.Interfaces
{
    /// <summary>
    /// Static implementation of a proxy class to enable project management and
    /// registration of new projects when creating new projects. 
    /// The idea is first and formost to make it easy to mock a
    /// project manager from a unit test point of view.
    /// 
    /// This is the prefered way to interact with the project management.
    /// </summary>
    public static class ProjectAdministratorProxy
    {
        /// <summary>
        /// Null until assigned; callers depend on startup code or a test setting it.
        /// </summary>
        public static IProjectAdministrator CurrentProjectAdministrator { get; set; }
    }
}
