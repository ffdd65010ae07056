namespace SystemFrameworks.DataSet
{
    // The members of the typed DataSets that the schema cannot give. The rest of each class is
    // generated at build time from its .xsd file.

    public partial class LayoutParameters
    {
        public partial class ObjectPointRow
        {
            /// <summary> The type codes of the ObjectPoint rows, as ObjectProperties.GetObjectType maps them. </summary>
            public enum ObjectTypeEnum
            {
                Wecs = 4,
                MetMastWecs = 5,
                MetMastDwarf = 8,
                Wecm = 9
            }
        }
    }

    public partial class ProjectParameters
    {
        /// <summary> True while a new project is being generated from these parameters. </summary>
        public bool GeneratingNewProject { get; set; }
    }
}
