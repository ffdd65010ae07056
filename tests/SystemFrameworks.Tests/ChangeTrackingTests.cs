/*
 * Checks, on an opened sample project, how each module tracks changes. An edit made the way the
 * property grid makes it must mark the module as unsaved and as changed since its last run. Save
 * must clear the first state but not the second. The hash-code text on ProjectProperties must
 * report the last-run, saved and current codes. The second test checks that edits inside range
 * objects and the projection are noticed too.
 */
using System;
using System.ComponentModel;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> Change tracking of the modules: unsaved edits, edits since the last run, hash codes. </summary>
    public class ChangeTrackingTests
    {
        [Fact]
        public void EveryModuleCountsAnEditUntilSavedAndSinceTheLastRun()
        {
            using (var sample = new SampleProject().Open())
            {
                ProjectProperties project = sample.Project;
                ObjectsProperties objects = project.ObjectsProperties;
                // Each row names the module that must notice the edit, the ProjectProperties
                // property holding its hash-code text, and the object actually edited. For Objects
                // and Results that object is one of the module's items, so an edit to an item must
                // count for its module.
                var edits = new (ModuleProperties module, string hashCode, object owner, string property, string value)[]
                {
                    (project.DTMProperties, "TerrainHashCode", project.DTMProperties, "Roughness", "0.05"),
                    (project.WindFieldProperties, "WindFieldsHashCode", project.WindFieldProperties, "Velocity", "12"),
                    (objects, "ObjectsHashCode", objects.GetItem(1), "Name", "T2"),
                    (project.ResultsProperties, "ResultsHashCode", project.ResultsProperties.GetItem(0), "Legend", "1; 5"),
                    (project.WindResourcesProperties, "WindResourcesHashCode", project.WindResourcesProperties, "Heights", "50;100"),
                    (project.EnergyProperties, "EnergyHashCode", project.EnergyProperties, "EnergyInterpolation", "False"),
                };
                foreach (var edit in edits)
                {
                    Assert.False(edit.module.HasChanges());
                    // Nothing is unsaved yet, so the run is recorded and the call returns true;
                    // last run now equals saved.
                    Assert.True(edit.module.SetHashCodeLastRun());
                    Assert.False(edit.module.HasChangesSinceLastRun());

                    // The edit goes through the descriptor and its converter, as text typed into
                    // the grid does. The "1; 5" value uses the two-number "a; b" form.
                    PropertyDescriptor property = TypeDescriptor.GetProperties(edit.owner)[edit.property];
                    property.SetValue(edit.owner, property.Converter.ConvertFromString(edit.value));
                    Assert.True(edit.module.HasChanges(), edit.property);
                    Assert.True(edit.module.HasChangesSinceLastRun(), edit.property);
                    // A run is recorded only when nothing is unsaved.
                    Assert.False(edit.module.SetHashCodeLastRun(), edit.property);
                    // The last-run code is still the saved code recorded above, while the current
                    // code has moved away from both.
                    Assert.Equal("Last run: " + edit.module.GetHashCodeSaved() + "; Saved: " + edit.module.GetHashCodeSaved() + "; Current: " + edit.module.GetHashCodeCurrent(),
                        typeof(ProjectProperties).GetProperty(edit.hashCode).GetValue(project));
                }
                // None of the edits may raise a message for the user.
                Assert.Empty(sample.Messages);

                sample.Caller.Save();
                EnergyProperties energy = project.EnergyProperties;
                string saved = energy.GetHashCodeSaved().ToString();
                foreach (ModuleProperties module in sample.Caller.Modules)
                {
                    Assert.False(module.HasChanges());
                    // Save moved the saved code to the current one, but the last run still holds
                    // the code from before the edits, so every module differs from its last run.
                    Assert.True(module.HasChangesSinceLastRun());
                }

                // A last-run code marked for upgrade takes the saved code.
                energy.SetHashCodeLastRun(ModuleProperties.HASHCODELASTRUN_UPGRADEVALUE);
                // After the upgrade marker all three codes show the same saved value, because Save
                // had already made saved equal to current.
                Assert.Equal("Last run: " + saved + "; Saved: " + saved + "; Current: " + saved, project.EnergyHashCode);
                Assert.False(energy.HasChangesSinceLastRun());
            }
        }

        [Fact]
        public void EditsInsideRangesAndTheProjectionCountAsChanges()
        {
            using (var sample = new SampleProject().Open())
            {
                WindResourcesProperties resources = sample.Project.WindResourcesProperties;
                EnergyProperties energy = sample.Project.EnergyProperties;
                DTMProperties dtm = sample.Project.DTMProperties;
                // The grid shows the ranges once their switches are on.
                resources.WindResourcesCrossCheckingSpeed = true;
                // These settings, with the switch above, bring up the wake, Ieff and cross-check
                // ranges. Save then makes this state the unchanged baseline for the edits.
                resources.WindResourcesWakeModel = WakeTypeEnum.WakeModel1;
                energy.EnergyWakeModel = WakeTypeEnum.WakeModel1;
                energy.IECCompliance = true;
                energy.IeffWindRangeStandards = IeffWindRangeStandardsEnum.IeffWindRangeUserDefined;
                sample.Caller.Save();

                // Each edit assigns a field of an object the module already holds, not the module
                // property itself. The module must therefore notice changes made inside its range
                // and projection objects.
                var edits = new (ModuleProperties module, string name, Action edit)[]
                {
                    (resources, "Legend", () => resources.Legend.To = 10),
                    (resources, "cross-check", () => resources.WindResourcesCrossCheckingSpeedRef.From = 4),
                    (resources, "wake rotor diameter", () => resources.WindResourcesWakeRotorDiameter.To = 60),
                    (energy, "wake rotor diameter", () => energy.EnergyWakeRotorDiameter.From = 2),
                    (energy, "Ieff", () => energy.IeffWindRange.To = 15),
                    (dtm, "projection", () => dtm.Projection.Zone = 33),
                };
                foreach (var edit in edits)
                {
                    Assert.False(edit.module.HasChanges(), edit.name);
                    edit.edit();
                    Assert.True(edit.module.HasChanges(), edit.name);
                    // Resetting makes the edited state the new baseline. The next edit of the same
                    // module, such as the three on resources, then starts unchanged.
                    edit.module.ResetPropertyListSaved();
                }

                PropertyDescriptor range = TypeDescriptor.GetProperties(energy)["EnergyWakeRotorDiameter"];
                // From is the 2 set by the edit above and To is the 50 the project already had;
                // the converter shows the pair as "a; b".
                Assert.Equal("2; 50", range.Converter.ConvertToString(range.GetValue(energy)));
                // Setting the value from text replaces the whole range with a newly built one, and
                // that replacement must still count as a change.
                range.SetValue(energy, range.Converter.ConvertFromString("2; 40"));
                Assert.True(energy.HasChanges());
            }
        }
    }
}
