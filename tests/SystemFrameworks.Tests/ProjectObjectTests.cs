/*
 * Tests the ProjectProperties object of a sample project: its working, layout and figure folders,
 * equality and cloning, the TerrainHashCode property, the layout texture setter, per-project user
 * settings, and how a module object that replaces itself is swapped into the project. Most tests
 * open a SampleProject in a using block so that the project and its folders are disposed together.
 * Others build a ProjectProperties directly from the sample's project file. One test reads a
 * private field by reflection to check what a clone carries over.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using SystemFrameworks.Interfaces;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The ProjectProperties object of an opened project. </summary>
    public class ProjectObjectTests
    {
        /// <summary>
        /// Empty monitor passed to the constructor overload that takes one, so that the clone test
        /// can check by reference that the same instance is carried into the clone.
        /// </summary>
        private class Monitor : IModulePropertiesMonitor
        {
            public void PropertiesChangedProgramatically() { }
            public void ObjectTypeChanged(ObjectProperties objectProperties, ObjectType newObjectType) { }
            public void ObjectTypeChanged(ObjectPlaneProperties objectProperties, ObjectType newObjectType) { }
        }

        [Fact]
        public void ProjectWorksInItsOwnFolderAndIsRemovedWithIt()
        {
            using (var sample = new SampleProject().Open())
            {
                ProjectProperties project = sample.Project;
                // The working folder sits directly in the temp folder, ends in "_Sample" and
                // already holds Environment.xml once the project is open.
                Assert.Equal(EvbeRenEnvironment.Value.EvbeRenTempFolder, Path.GetDirectoryName(project.WorkingFolder));
                Assert.EndsWith("_Sample", project.WorkingFolder);
                Assert.True(File.Exists(Path.Combine(project.WorkingFolder, "Environment.xml")));
                Assert.Equal(sample.File("Layout1"), project.LayoutFolder);
                Assert.Equal(sample.File("Layout1", "report", "figs"), project.ReportFigsFolder);

                var monitor = new Monitor();
                // A second instance built from the same file and arguments compares equal but gets
                // its own working folder. Changing the second string argument, as the next block
                // does, makes the two unequal.
                var same = new ProjectProperties("EvbeRen AS", "", "Layout1", sample.ProjectFile, true, ProjectType.WindEnergy, monitor, 0);
                Assert.Equal(project, same);
                Assert.NotEqual(project.WorkingFolder, same.WorkingFolder);
                using (var other = new ProjectProperties("EvbeRen AS", "Customer", "Layout1", sample.ProjectFile, true, ProjectType.WindEnergy, 0))
                    Assert.NotEqual(project, other);
                // The clone shares the working folder and the monitor of its source, so disposing
                // `same` removes the folder that the clone also points at and marks `same`
                // inactive.
                ProjectProperties clone = same.Clone();
                Assert.Equal(same.WorkingFolder, clone.WorkingFolder);
                Assert.Same(monitor, typeof(ProjectProperties).GetField("monitor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(clone));
                same.Dispose();
                Assert.False(Directory.Exists(clone.WorkingFolder));
                Assert.False(same.Active);
            }
        }

        [Fact]
        public void HashCodeOfAModuleNotYetAssignedReadsEmpty()
        {
            // Built without opening, the project reports TerrainHashCode through TypeDescriptor as
            // an empty string.
            using (var sample = new SampleProject())
            using (var project = new ProjectProperties("EvbeRen AS", "", "Layout1", sample.ProjectFile, true, ProjectType.WindEnergy, 0))
                Assert.Equal("", TypeDescriptor.GetProperties(project)["TerrainHashCode"].GetValue(project));
        }

        [Fact]
        public void LayoutTextureMustExistInTheLayoutFolder()
        {
            using (var sample = new SampleProject().Open())
            {
                ProjectProperties project = sample.Project;
                Directory.CreateDirectory(sample.File("Layout1", "texture"));
                File.WriteAllText(sample.File("Layout1", "texture", "map.bmp"), "");
                // The input is trimmed and only the file name is kept. "elsewhere/map.bmp " is
                // accepted as "map.bmp" because that file exists under Layout1/texture.
                project.SetNewLayoutTextureFile(Path.Combine("elsewhere", "map.bmp") + " ");
                Assert.Equal("map.bmp", project.LayoutTextureFile);
                // A name with no file in the texture folder throws and keeps the previous value,
                // while blank input clears the value to "".
                Assert.Throws<FileNotFoundException>(() => project.SetNewLayoutTextureFile("other.bmp"));
                Assert.Equal("map.bmp", project.LayoutTextureFile);
                project.SetNewLayoutTextureFile(" ");
                Assert.Equal("", project.LayoutTextureFile);
            }
        }

        [Fact]
        public void UserSettingsAreKeptPerProject()
        {
            using (var sample = new SampleProject().Open())
            {
                // SaveUserSettings returns false here, before any setting is made.
                // SetGreenModuleSettings returns true for a known module and false for the
                // undefined enum value 99.
                Assert.False(sample.Project.SaveUserSettings());
                Assert.True(sample.Project.SetGreenModuleSettings(ModuleNameEnum.Energy, true));
                Assert.False(sample.Project.SetGreenModuleSettings((ModuleNameEnum)99, true));

                // Reopening shows that the Energy flag was saved with the project and the Results
                // flag stayed false.
                sample.Open();
                Assert.True(sample.Project.UserSettings.GUI.EnergySetGreen);
                Assert.False(sample.Project.UserSettings.GUI.ResultsSetGreen);
            }
        }

        [Fact]
        public void ModuleReplacingItselfTakesItsSlot()
        {
            using (var sample = new SampleProject().Open())
            {
                ProjectProperties project = sample.Project;
                WindFieldProperties windField = project.WindFieldProperties;
                // Switching nesting to mesoscale keeps the same object. Switching to disregard
                // makes the module replace itself with a boundary-layer type, which then occupies
                // the project's slot.
                windField.DoNesting = DoNestingTypeEnum.NestingActivateMesoscale;
                Assert.Same(windField, project.WindFieldProperties);
                windField.DoNesting = DoNestingTypeEnum.NestingDisregard;
                Assert.NotSame(windField, project.WindFieldProperties);
                Assert.Equal("WindFieldBoundaryLayerProperties", project.WindFieldProperties.GetType().Name);

                // ModulePropertiesWasReplaced refuses the same object as both old and new, a null
                // replacement, and a replacement of a different module type, each with its own
                // exception type.
                Assert.Throws<ArgumentException>(() => project.ModulePropertiesWasReplaced(windField, windField));
                Assert.Throws<ArgumentNullException>(() => project.ModulePropertiesWasReplaced(project.EnergyProperties, null));
                Assert.Throws<InvalidCastException>(() => project.ModulePropertiesWasReplaced(project.EnergyProperties, windField));
            }
        }
    }
}
