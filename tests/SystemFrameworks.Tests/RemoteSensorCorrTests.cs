/*
 * Tests RemoteSensingCorrectionProperties edited the way a PropertyGrid edits them: single
 * properties through the Grid helper, and the ATimeSerieHeights collection through a nested Dialog
 * that drives its collection editor. Each test opens a SampleProject and builds the settings with
 * Open. MessageBoxes captures shown boxes, and sample.Messages receives notifier texts, so the
 * assertions compare the values kept with the texts shown. Values outside their ranges are refused
 * with a message, and the previous value stays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SystemFrameworks.DataObject;
using Xunit;
using Coord = SystemFrameworks.Enums.CoordinateSystemDefinition.CoordinateSystem;

namespace SystemFrameworks.Tests
{
    /// <summary> The remote sensing correction settings of the sample project: levels, angles, position and data files. </summary>
    public class RemoteSensorCorrTests
    {
        /// <summary>
        /// The recorder is set before LoadDefault so that any notice raised while loading, or by
        /// later edits, lands in sample.Messages where the tests can assert it.
        /// </summary>
        private static RemoteSensingCorrectionProperties Open(SampleProject sample)
        {
            var remote = new RemoteSensingCorrectionProperties(sample.Project);
            remote.SetUserNotifier(new SampleProject.Recorder(sample.Messages));
            remote.LoadDefault();
            return remote;
        }

        [Fact]
        public void DefaultsAreEditedAsThePropertyGridDoesWithinTheAngleRanges()
        {
            using (var sample = new SampleProject().Open())
            using (var boxes = new MessageBoxes())
            {
                RemoteSensingCorrectionProperties remote = Open(sample);
                // The defaults give nine measurement heights and three output levels. The grid
                // shows NoOfLevels as "9", matching the measurement height count.
                Assert.Equal(new[] { 40, 54, 78, 100, 120, 140, 160, 180, 200 }, remote.MeasurmentHeights.Select(h => h.Height));
                Assert.Equal(new[] { "Level 40", "Level 54", "Level 78" }, remote.ATimeSerieHeights.Select(h => h.ToString()));
                Assert.Equal(("9", 27.72f, 12, Coord.Local, 0.0, "output.dat", "mean_data.sta"), (Grid.Get(remote, "NoOfLevels"),
                    remote.ElevationAngle, remote.NumberOfSectors, remote.CoordinateSystem, remote.XPos, remote.CorrectedDataFileName, remote.MeanDataFileName));

                // Switching to Global converts the position: the local x of 1000 reads back as
                // 501000, and y reads 6000000.
                Grid.Set(remote, "XPos", "1000");
                Grid.Set(remote, "CoordinateSystem", "Global");
                // 90 and 360 are accepted as inclusive bounds. -0.5 and 360.5 are refused with the
                // range texts asserted below, leaving 90 and 360 in place.
                Grid.Set(remote, "ElevationAngle", "90");
                Grid.Set(remote, "TurningAngle", "360");
                Grid.Set(remote, "ElevationAngle", "-0.5");
                Grid.Set(remote, "TurningAngle", "360.5");
                // The trailing carriage return is trimmed, so the name reads back as
                // "corrected.dat".
                Grid.Set(remote, "CorrectedDataFileName", "corrected.dat\r");
                Assert.Equal((Coord.Global, 501000.0, 6000000.0, 90f, 360f, "corrected.dat"),
                    (remote.CoordinateSystem, remote.XPos, remote.YPos, remote.ElevationAngle, remote.TurningAngle, remote.CorrectedDataFileName));
                Assert.Equal(new[] { "Invalid value! It is outside of the allowed range: [0, 90]!",
                    "Invalid value! It is outside of the allowed range: [0, 360]!" }, boxes.Texts);
            }
        }

        [Fact]
        public void ADataFileFromElsewhereIsCopiedIntoTheClimatologyFolder()
        {
            using (var sample = new SampleProject().Open())
            using (var boxes = new MessageBoxes())
            {
                RemoteSensingCorrectionProperties remote = Open(sample);
                var notices = new List<string>();
                remote.ShowInfoBoxEvent += (s, e) => notices.Add(e.Message);
                File.WriteAllText(sample.File("raw.sta"), "raw");

                // A file outside the climatology folder is copied into it, the property keeps only
                // its file name, and one info notice names the target folder.
                Grid.Set(remote, "RawDataFileName", sample.File("raw.sta"));
                Assert.Equal("raw.sta", remote.RawDataFileName);
                Assert.Equal("raw", File.ReadAllText(sample.File("climatology", "raw.sta")));
                Assert.Equal(new[] { "The file raw.sta has been copied to " + sample.File("climatology") }, notices);

                // A file already in the climatology folder is taken by name with no copy and no
                // notice. A missing file clears the name and shows one box naming that file.
                Grid.Set(remote, "RawDataFileName", sample.File("climatology", "Mast.wws"));
                Assert.Equal(("Mast.wws", 1), (remote.RawDataFileName, notices.Count));
                Grid.Set(remote, "RawDataFileName", sample.File("missing.sta"));
                Assert.Equal(("", 1), (remote.RawDataFileName, notices.Count));
                Assert.Contains("missing.sta", Assert.Single(boxes.Texts));
            }
        }

        [Fact]
        public void LevelsStayBetweenZeroAndTenThousandAndALevelOfOneIsWarnedOf()
        {
            using (var sample = new SampleProject().Open())
            using (var boxes = new MessageBoxes())
            {
                RemoteSensingCorrectionProperties remote = Open(sample);
                Heights level = remote.MeasurmentHeights[0];
                // 0 and 10000 are both refused, so the bounds are exclusive, while 9999 is kept.
                // Each refusal shows the same box.
                Grid.Set(level, "Height", "0");
                Grid.Set(level, "Height", "10000");
                Assert.Equal(40, level.Height);
                Grid.Set(level, "Height", "9999");
                Assert.Equal("9999", level.Value());
                Assert.Equal(new[] { "The value must be between 0 and 10000.", "The value must be between 0 and 10000." }, boxes.Texts);

                // A list containing level 1 is still assigned, but the notifier records a warning.
                remote.ATimeSerieHeights = new List<Heights> { new Heights(1), new Heights(50) };
                Assert.Equal(new[] { 1, 50 }, remote.ATimeSerieHeights.Select(h => h.Height));
                Assert.Equal(new[] { "Warning: Must use the same height levels as in ..." }, sample.Messages);
            }
        }

        [Fact]
        public void TheOutputLevelEditorAddsNoMoreThanFiveLevels()
        {
            using (var sample = new SampleProject().Open())
            using (var boxes = new MessageBoxes())
            {
                RemoteSensingCorrectionProperties remote = Open(sample);
                // Starting from the three default levels, one is added directly, and the editor's
                // Add then passes with no box. After a further direct addition, Add is refused
                // with the maximum-count text.
                var dialog = new Dialog(remote, "ATimeSerieHeights");
                remote.ATimeSerieHeights.Add(new Heights(100));
                dialog.Add();
                Assert.Empty(boxes.Texts);
                remote.ATimeSerieHeights.Add(new Heights(120));
                dialog.Add();
                Assert.Equal(new[] { "Maximum number of levels is 5" }, boxes.Texts);
            }
        }

        /// <summary> The property grid's side of a collection editor: opens its dialog and presses Add once. </summary>
        private class Dialog : Context, IWindowsFormsEditorService
        {
            /// <summary>
            /// The Context base holds the edited instance and the descriptor of the named property.
            /// </summary>
            public Dialog(object instance, string property) : base(instance, property)
            {
            }

            public void Add()
            {
                // The UITypeEditor registered on the property is called with this object as both
                // context and service provider. The editor then obtains IWindowsFormsEditorService
                // from GetService and opens its form through ShowDialog.
                var editor = (System.Drawing.Design.UITypeEditor)PropertyDescriptor.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
                editor.EditValue(this, this, PropertyDescriptor.GetValue(Instance));
            }

            public DialogResult ShowDialog(Form form)
            {
                // The handler runs once the form is visible, presses Add and then Cancel, so the
                // modal form closes itself and ShowDialog returns to the test.
                form.Shown += (s, e) =>
                {
                    // Mono's form lists the null that a refused level returns and fails on selecting it.
                    try { Grid.Controls(form).OfType<Button>().Single(b => b.Text == "Add").PerformClick(); }
                    catch (NullReferenceException) { }
                    // Without this click the modal ShowDialog would never return and the test
                    // would hang.
                    Grid.Controls(form).OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                };
                return form.ShowDialog();
            }

            /// <summary>
            /// Only the editor service resolves to this object; every other service request gets
            /// null.
            /// </summary>
            public override object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
        }
    }
}
