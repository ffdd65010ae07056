/*
 * Tests the energy module's properties, with one SampleProject per test: loading, editing, saving
 * and reading back, refusal of bad values, decimal-comma handling, the power-curve choices and the
 * checks made before a run. Some tests change the layout text with Grid.EditLayout, or write
 * result files with Grid.WriteReducedResults, before sample.Open. Without those steps the module
 * loads without the data that the later assertions rely on. Refusals and failed run checks are
 * observed through the messages collected in sample.Messages.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> Job 3: the energy module. </summary>
    public class EnergyTests
    {
        /// <summary>
        /// Reduced results are written before Open so that the module loads with them;
        /// HeightsReferenceProductions then reads "80". Every property is changed from its loaded
        /// value, and Grid.State takes a snapshot. After saving and reopening, the whole snapshot
        /// is compared, so any value that is not saved or not read back shows up as a difference.
        /// </summary>
        [Fact]
        public void EnergyIsLoadedEditedSavedAndReadBack()
        {
            using (var sample = new SampleProject())
            {
                Grid.WriteReducedResults(sample, Grid.SampleSectors);
                sample.Open();
                EnergyProperties energy = sample.Project.EnergyProperties;
                Assert.Equal("80", energy.HeightsReferenceProductions);

                energy.AirDensityCorrection = AirDensityCorrectionEnum.Individual3;
                energy.ReferenceHeight = 100;
                energy.ReferenceTemperature = 290;
                energy.TemperatureGradient = -0.005;
                energy.DensityCorrectionMethod = DensityCorrectionEnum.StallRegulatedWECS;
                energy.EnergyInterpolation = false;
                energy.EnergyWakeModel = WakeTypeEnum.WakeModel2;
                energy.EnergyWakeDecayFactor = "0.1";
                energy.EnergyWakeRoughness = "0.5";
                energy.EnergyWakeTI = "10";
                energy.EnergyWakeSectorSubCycle = 20;
                // Rotor diameter and wind range are pairs typed as "min; max" text through the
                // grid, not set through a typed setter.
                Grid.Set(energy, "EnergyWakeRotorDiameter", "5; 60");
                energy.EnergyMultipleWakesModel = MultipleWakesModel.LinearSum;
                energy.HeightsReferenceProductions = "80;100";
                energy.UseRews = true;
                energy.RewsFracN = 7;
                energy.VerticalProfiles = true;
                energy.ExportRotor = true;
                energy.TurbineAssessment = true;
                energy.ExportWeightedPowerHistory = true;
                energy.BinWidth15ms = 0.5;
                energy.GustFactor = 1.5;
                energy.Woehler = 4;
                energy.IeffFilter = 10;
                energy.IeffWindRangeStandards = IeffWindRangeStandardsEnum.IeffWindRangeUserDefined;
                Grid.Set(energy, "IeffWindRange", "4; 18");
                energy.WATExport = true;
                energy.ExcelExport = true;
                energy.EnergyIecSiteComplianceExport = true;
                string edited = Grid.State(energy);
                sample.Caller.Save();
                // Saving the edited values must raise no message.
                Assert.Empty(sample.Messages);

                sample.Open();
                Assert.Equal(edited, Grid.State(sample.Project.EnergyProperties));
            }
        }

        [Fact]
        public void RefusedValuesAreReportedAndTheOldValueStays()
        {
            using (var sample = new SampleProject().Open())
            {
                EnergyProperties energy = sample.Project.EnergyProperties;
                // Each name and value pair is refused with one message, and the messages are
                // listed in the same order as the pairs (eighteen of each). The decay factor is
                // tried twice: 1.5 is out of range, and "x" fails the decimal check. "80,100" is
                // refused while "80;100" was taken in the load test, so the heights must be
                // separated by semicolons. RewsFracN takes only 3, 5, 7 or 9. The last two flags
                // need a time-series climatology, which the sample lacks at this point.
                Grid.AssertRefused(sample, energy, new[] {
                    new[] { "Density", "2.5" }, new[] { "ReferenceHeight", "-1" }, new[] { "ReferenceTemperature", "200" }, new[] { "TemperatureGradient", "11" },
                    new[] { "EnergyWakeDecayFactor", "1.5" }, new[] { "EnergyWakeDecayFactor", "x" }, new[] { "EnergyWakeRoughness", "11" },
                    new[] { "EnergyWakeTI", "0" }, new[] { "EnergyWakeSectorSubCycle", "61" }, new[] { "EnergyWakeRotorDiameter", "50; 10" },
                    new[] { "IeffWindRange", "20; 3" }, new[] { "HeightsReferenceProductions", "80,100" }, new[] { "RewsFracN", "4" },
                    new[] { "BinWidth15ms", "0" }, new[] { "Woehler", "-1" }, new[] { "IeffFilter", "-1" },
                    new[] { "ExportPowerHistory", "True" }, new[] { "IECCompliance", "True" } },
                    "Error: Air density must be within range (0,2].",
                    "Error: Reference height must be zero or positive.",
                    "Error: Reference temperature density must be in the range [230,350].",
                    "Error: Templerature gradient must be within range [10,-10].",
                    "Error: The value should be in the range from >0 to 1.",
                    "Warning: For decimal values use the '.' decimal character!",
                    "Invalid input: Roughness height must be a value greater than 0 and less than 10; Typical values are 0,01 to 0,1.",
                    "Invalid input: Ambient turblent intensity  must be a value greater than 0 and less than 100; Typical values are 5 to 15.",
                    "Input error: Sector value is out of valid range (0,60]!",
                    "Input error: Minimum value must be smaller than maximum value!",
                    "Input error: Minimum value must be smaller than maximum value!",
                    "Input error: Heights of Reference Productions value contains invalid data!",
                    "Error: Number of fractions must be 3, 5, 7 or 9.",
                    "Error: 15 ms Bin Width must be larger than 0",
                    "Error: Woehler coefficient must be larger or equal than 0",
                    "Error: Ieff filter must be larger or equal than 0",
                    "Warning: There is no visible climatology with time history (*.tws).\nThis is required to export power history.",
                    "Warning: There is no visible climatology with time history (*.tws).\nThis is required to enable IEC complience.");

                // With the climatology given as a time series, both exports can be switched on.
                Grid.EditLayout(sample, "<IsTwsFile>false</IsTwsFile>", "<IsTwsFile>true</IsTwsFile>");
                // The project is reopened after the layout edit so that the changed climatology
                // flag is loaded before both flags are set again.
                sample.Open();
                sample.Project.EnergyProperties.ExportPowerHistory = true;
                sample.Project.EnergyProperties.IECCompliance = true;
                Assert.True(sample.Project.EnergyProperties.ExportPowerHistory && sample.Project.EnergyProperties.IECCompliance);
            }
        }

        [Fact]
        public void UnderADecimalCommaTheDecayFactorKeepsItsPointAndIsReadBackAndTheRoughnessKeepsTheComma()
        {
            // Under the German culture the decay factor still keeps its decimal point through
            // saving and reopening, while the roughness keeps the comma it was given.
            Grid.UnderCulture("de-DE", () =>
            {
                using (var sample = new SampleProject().Open())
                {
                    EnergyProperties energy = sample.Project.EnergyProperties;
                    energy.EnergyWakeDecayFactor = "0.075";
                    energy.EnergyWakeRoughness = "0,5";
                    Assert.Equal("0,5", energy.EnergyWakeRoughness);
                    sample.Caller.Save();

                    sample.Open();
                    Assert.Equal("0.075", sample.Project.EnergyProperties.EnergyWakeDecayFactor);
                }
            });
        }

        [Fact]
        public void PowerCurvesOfTheLayoutsTurbinesAreListedAndTheDominantOneIsTheDefault()
        {
            using (var sample = new SampleProject())
            {
                // The copied power-curve file gives the layout a second, distinct power curve for
                // the new turbines to use.
                File.Copy(sample.File("Layout1", "object", "dummy_2000.pws"), sample.File("Layout1", "object", "turbine_3000.pws"));
                // In the template, {0} fills the ID text and the HTML ID, and {1} fills the Y
                // position. T2 and T3 share one X position and differ by 1000 in Y. Both refer to
                // turbine_3000.
                string turbine = "<ObjectPoint><Type>4</Type><IDText>{0}</IDText><Coord>3</Coord><Xpos>503000</Xpos><Ypos>{1}</Ypos><Zpos>0</Zpos>"
                    + "<ObjectFileName>turbine_80</ObjectFileName><IDHtml>{0}</IDHtml><IsVisible>true</IsVisible><IsActive>true</IsActive>"
                    + "<WecsClimFileName>turbine_3000</WecsClimFileName><HubHeight>80</HubHeight><RotorDiameter>80</RotorDiameter></ObjectPoint>";
                // The two turbines are inserted just before the <Noise> element of the layout.
                // With both of them on turbine_3000, the converter lists both curves and
                // turbine_3000 becomes the property's value.
                Grid.EditLayout(sample, "<Noise>", string.Format(turbine, "T2", 6002000) + string.Format(turbine, "T3", 6003000) + "<Noise>");
                sample.Open();
                EnergyProperties energy = sample.Project.EnergyProperties;
                PropertyDescriptor powerCurve = TypeDescriptor.GetProperties(energy)["PowerCurve"];
                Assert.Equal(new[] { "dummy_2000", "turbine_3000" }, powerCurve.Converter.GetStandardValues().Cast<string>());
                Assert.Equal("turbine_3000", powerCurve.GetValue(energy));
            }
        }

        /// <summary>
        /// AllowToRun is checked three times, adding one condition each time. First it fails for
        /// missing reduced results. Once results exist, it fails because power-history export is on
        /// without a time series. Once export is off, it passes, until the turbine is hidden and no
        /// active WECS is left.
        /// </summary>
        [Fact]
        public void RunsOnlyWithReducedResultsAnActiveTurbineAndATimeSeriesWhenOneIsAskedFor()
        {
            using (var sample = new SampleProject())
            {
                // Power-history export is switched on in the layout text, so that the second check
                // fails once results exist.
                Grid.EditLayout(sample, "<ExportVerticalProfiles>", "<ExportPowerHistory>true</ExportPowerHistory><ExportVerticalProfiles>");
                sample.Open();
                EnergyProperties energy = sample.Project.EnergyProperties;
                Assert.False(energy.AllowToRun());
                Assert.StartsWith("Missing wind field data: The Energy module", sample.Messages.Single());

                Grid.WriteReducedResults(sample, Grid.SampleSectors);
                // The messages are cleared between checks so that Single sees only the message
                // from the next AllowToRun call.
                sample.Messages.Clear();
                Assert.False(energy.AllowToRun());
                Assert.Equal("Error: Power History Export requires one or more visible climatologies with time series (*.tws) to be enabled.\n"
                    + "Disable this feature or add a climatology with time series to run this module.", sample.Messages.Single());

                energy.ExportPowerHistory = false;
                Assert.True(energy.AllowToRun());
                sample.Messages.Clear();
                ((ObjectProperties)sample.Project.ObjectsProperties.GetItem(1)).Visible = false;
                Assert.False(energy.AllowToRun());
                Assert.Equal("Error: You must define at least one active Wind Energy Conversion System (WECS) object before you can run this module!", sample.Messages.Last());
            }
        }
    }
}
