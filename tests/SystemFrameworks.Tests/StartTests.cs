/*
 * Opens a fresh copy of the sample project and changes its wake model through the property's type
 * converter, as the property grid does. It then saves, reopens and checks that the value comes
 * back, which covers the converter text, the change flag and the save-and-reload path together.
 */
using System.ComponentModel;
using SystemFrameworks.DataObject;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The start: the sample project opened, edited and saved as the example does. </summary>
    public class StartTests
    {
        [Fact]
        public void AnEditThroughItsConverterIsSavedAndReadBack()
        {
            using (var sample = new SampleProject().Open())
            {
                EnergyProperties energy = sample.Project.EnergyProperties;
                PropertyDescriptor wakeModel = TypeDescriptor.GetProperties(energy)["EnergyWakeModel"];
                Assert.Equal("Disregard", wakeModel.Converter.ConvertToString(wakeModel.GetValue(energy)));

                // The value is set from its display text, as the grid sets it. HasChanges must be
                // true before the save and false after it, so the flag is cleared by Save itself.
                wakeModel.SetValue(energy, wakeModel.Converter.ConvertFromString("Wake model 1"));
                Assert.True(energy.HasChanges());
                sample.Caller.Save();
                Assert.False(energy.HasChanges());

                sample.Open();
                Assert.Equal("Wake model 1", wakeModel.Converter.ConvertToString(wakeModel.GetValue(sample.Project.EnergyProperties)));
            }
        }
    }
}
