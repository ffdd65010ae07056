/*
 * Exercises the UITypeEditors and type converters that the PropertyGrid attaches to module
 * properties, stopping before any dialog would wait for a person. Each test opens a SampleProject,
 * builds a Context from an object and a property name, and fetches that property's editor through
 * Editor, which also checks that the editor is modal. Protected editor steps such as
 * InitializeDialog, CreateInstance, SetItems and CreateCollectionForm are reached by reflection
 * through Call. Pick runs on a background thread, so that a real file dialog opened modally on the
 * test thread can still be filled in and confirmed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SystemFrameworks.DataObject;
using SystemFrameworks.Editor;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary>
    /// The editors, dialogs and drop-down choices that the PropertyGrid opens on the module
    /// properties, up to the point where a person would take over.
    /// </summary>
    public class EditorsTests
    {
        /// <summary>
        /// Each expected string is a dialog filter followed by " in " and its start folder, listed
        /// in the same order as the property pairs below.
        /// </summary>
        [Fact]
        public void FileEditorsOpenWhereTheModulesTakeTheirFilesFrom()
        {
            using (var sample = new SampleProject().Open())
            {
                EvbeRenEnvironment environment = EvbeRenEnvironment.Value;
                ModuleProperties mast = sample.Project.ObjectsProperties.GetItem(0), t1 = sample.Project.ObjectsProperties.GetItem(1);
                DTMProperties dtm = sample.Project.DTMProperties;
                // Select is lazy, so the editors and dialogs are only built when Assert.Equal
                // enumerates the sequence.
                var shown = new[] { (t1, "PowerCurve"), (t1, "Visualisation"), (mast, "Weather"), (dtm, "GridRefinementFile"), (dtm, "OWSFile"),
                    ((ModuleProperties)sample.Project.WindFieldProperties, "MesoScaleProjectName") }
                    .Select(p => Opened(Editor(new Context(p.Item1, p.Item2))));
                Assert.Equal(new[] {
                    "Power curves (*.pws)|*.pws in " + environment.PowerCurveFolder,
                    "Visualization file (*.in)|*.in|GLview  geometrical file (*.geo)|*.geo in " + Path.Combine(environment.ObjectsFolder, "Visualisation"),
                    "All (*.tws,*.wws)|*.tws;*.wws|Time history files (*.tws)|*.tws|Climatology files (*.wws)|*.wws in " + sample.File("climatology"),
                    "Blocking files (*.bws)|*.bws in " + sample.File("dtm"),
                    "Object file (*.ows)|*.ows in " + environment.ObjectsFolder,
                    "Project files (*.ws)|*.ws in " + environment.UserDataFolder }, shown);

                // The folder property has its own folder editor. InitialiseDialog is given the
                // sample folder as the start path, and the test expects to get that folder back as
                // the selected path, together with the prompt text.
                var folder = new Context(sample.Project.WindFieldProperties, "MesoscaleDataFolder");
                var dialog = new FolderBrowserDialog();
                ((BaseFolderEditor)Editor(folder)).InitialiseDialog(dialog, sample.Folder);
                Assert.Equal(("Select folder for the initialisation data:", sample.Folder), (dialog.Description, dialog.SelectedPath));
            }
        }

        /// <summary>
        /// Each text property offers two choices: a named mode and a number. The number is set and
        /// read back, then the named mode is set and read back, which shows that the setter takes
        /// both. For example, Height offers "Automatic|1500": setting "1500" reads back 1500, then
        /// setting "Automatic" reads back "Automatic". "TrueFalse" means the choices are supported
        /// but not exclusive, so free text stays allowed.
        /// </summary>
        [Fact]
        public void TextPropertiesOfferChoicesThatTheirSettersTake()
        {
            using (var sample = new SampleProject().Open())
            {
                ModuleProperties dtm = sample.Project.DTMProperties, energy = sample.Project.EnergyProperties, resources = sample.Project.WindResourcesProperties;
                var properties = new[] { (dtm, "Roughness"), (dtm, "Height"), (energy, "EnergyWakeDecayFactor"), (energy, "EnergyWakeRoughness"),
                    (energy, "EnergyWakeTI"), (resources, "WindResourcesWakeDecayFactor"), (resources, "WindResourcesWakeRoughness"), (resources, "WindResourcesWakeTI") };
                var taken = properties.Select(p =>
                {
                    var context = new Context(p.Item1, p.Item2);
                    TypeConverter converter = context.PropertyDescriptor.Converter;
                    string[] choices = converter.GetStandardValues(context).Cast<string>().ToArray();
                    Grid.Set(p.Item1, p.Item2, choices[1]);
                    // Formatting with "0.###" drops trailing zeros, so the read-back number
                    // compares equal to the offered text, for example 0.03 or 1500.
                    string number = double.Parse(Grid.Get(p.Item1, p.Item2)).ToString("0.###");
                    Grid.Set(p.Item1, p.Item2, choices[0]);
                    return string.Join("|", choices) + " " + converter.GetStandardValuesSupported(context) + converter.GetStandardValuesExclusive(context)
                        + " " + number + "|" + Grid.Get(p.Item1, p.Item2);
                });
                Assert.Equal(new[] { "Read from grid.gws|0.03 TrueFalse 0.03|Read from grid.gws", "Automatic|1500 TrueFalse 1500|Automatic",
                    "Automatic|1 TrueFalse 1|Automatic", "Read from grid.gws|0.03 TrueFalse 0.03|Read from grid.gws",
                    "Read from wind database|8 TrueFalse 8|Read from wind database", "Automatic|1 TrueFalse 1|Automatic",
                    "Read from grid.gws|0.03 TrueFalse 0.03|Read from grid.gws", "Read from wind database|8 TrueFalse 8|Read from wind database" }, taken);
                // None of the sets may raise a message, which shows that every offered choice is
                // valid for its setter.
                Assert.Empty(sample.Messages);
            }
        }

        /// <summary>
        /// AutomaticGridding is switched on before the forest is created. The forest added through
        /// the editor must then have its ForestCellsZ property hidden in the grid.
        /// </summary>
        [Fact]
        public void NewForestsHideTheirCellsUnderAutomaticGridding()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                var editor = (CollectionEditor)Editor(new Context(dtm, "ForestCollection"));
                Forest old = dtm.ForestCollection[0];
                dtm.AutomaticGridding = true;
                // CreateInstance is the protected step the collection editor takes when a person
                // presses Add. SetItems then stores the old forest and the new one, in that order.
                var added = (Forest)Call(editor, "CreateInstance", typeof(Forest));
                Call(editor, "SetItems", dtm.ForestCollection, new object[] { old, added });
                Assert.Equal(new[] { old, added }, dtm.ForestCollection);
                Assert.False(Grid.Visible(added, "ForestCellsZ"));
            }
        }

        [Fact]
        public void CollectionDialogsShowTheDescriptionOfTheItems()
        {
            using (var sample = new SampleProject().Open())
            {
                var remote = new RemoteSensingCorrectionProperties(sample.Project);
                remote.LoadDefault();
                // The same checks apply to a collection on the DTM properties and to two
                // collections of the remote-sensing properties.
                foreach (var context in new[] { new Context(sample.Project.DTMProperties, "ForestCollection"), new Context(remote, "MeasurmentHeights"),
                    new Context(remote, "ATimeSerieHeights") })
                {
                    var editor = (CollectionEditor)Editor(context);
                    using (var form = (Form)Call(editor, "CreateCollectionForm"))
                    {
                        form.Show();
                        // DoEvents lets the shown form create and lay out its child controls
                        // before its PropertyGrid is searched for.
                        Application.DoEvents();
                        PropertyGrid grid = Grid.Controls(form).OfType<PropertyGrid>().Single();
                        // Each collection dialog must show the help pane that holds the item
                        // descriptions, hide the toolbar and keep the items in their own order.
                        Assert.Equal((true, false, PropertySort.NoSort), (grid.HelpVisible, grid.ToolbarVisible, grid.PropertySort));
                    }
                }
            }
        }

        [Fact]
        public void RangeControlWritesTheTypedBoundsIntoTheRange()
        {
            using (var sample = new SampleProject().Open())
            using (var form = new Form())
            {
                FloatRange legend = sample.Project.WindResourcesProperties.Legend;
                // To is kept because typing the new bounds changes legend.To.
                double to = legend.To;
                var control = new RangeEditorControl(legend);
                form.Controls.Add(control);
                form.Show();
                Assert.Equal((legend.From.ToString(), to.ToString()), (control.Controls["txtFrom"].Text, control.Controls["txtTo"].Text));
                // Both new bounds lie above the old To. For example, with To at 20 the range
                // becomes 21 to 30, so the test can only pass if both bounds are written.
                // ValidateChildren is what triggers the write.
                control.Controls["txtTo"].Text = (to + 10).ToString();
                control.Controls["txtFrom"].Text = (to + 1).ToString();
                form.ValidateChildren();
                Assert.Equal((to + 1, to + 10), (legend.From, legend.To));
            }
        }

        [Fact]
        public void PowerCurveControlHandsBackTheTemplatePickedInItsDialog()
        {
            // The sample is not opened here; only its power-curve file is used.
            using (var sample = new SampleProject())
            using (var form = new Form())
            {
                var control = new PowerCurveEditorNewControl();
                form.Controls.Add(control);
                form.Show();
                string file = sample.File("Layout1", "object", "dummy_2000.pws");
                // Pick must be started before the click, because PerformClick blocks inside the
                // modal dialog until Pick's thread presses Open.
                Pick("Select power curve", file);
                ((Button)control.Controls["PCENbutton"]).PerformClick();
                Assert.Equal(file, control.SelectedFileName);
            }
        }

        private static UITypeEditor Editor(Context context)
        {
            // The Modal assertion means every editor in these tests opens a dialog rather than a
            // drop-down.
            var editor = (UITypeEditor)context.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
            Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(context));
            return editor;
        }

        /// <summary> Sets up a file dialog as the editor does before it shows it; gives its filter and start folder. </summary>
        private static string Opened(UITypeEditor editor)
        {
            var dialog = new OpenFileDialog();
            // The dialog is only set up through the editor's protected step; it is never shown.
            Call(editor, "InitializeDialog", dialog);
            return dialog.Filter + " in " + dialog.InitialDirectory;
        }

        private static object Call(object target, string method, params object[] arguments)
        {
            // Only non-public instance methods are searched. That includes protected methods
            // inherited from base types, such as those of CollectionEditor. If the name is not
            // found, GetMethod returns null and the Invoke call fails.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
        }

        /// <summary> Types the file name into the file dialog with this title and presses Open, as a user would. </summary>
        private static void Pick(string title, string file)
        {
            new Thread(() =>
            {
                // The loop polls every 50 ms, at most 200 times, which is about ten seconds. If no
                // form with the title and a created handle shows up, the thread ends without doing
                // anything.
                for (int i = 0; i < 200; i++)
                {
                    Thread.Sleep(50);
                    Form dialog = MessageBoxes.OpenForms().FirstOrDefault(f => f.Text == title && f.IsHandleCreated);
                    if (dialog == null)
                        continue;
                    // BeginInvoke runs the typing and the click on the thread that owns the
                    // dialog, not on this polling thread.
                    dialog.BeginInvoke(new Action(() =>
                    {
                        // The file-name box is taken to be the first plain ComboBox (not a
                        // subclass) whose text is empty.
                        dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = file;
                        dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                    }));
                    return;
                }
            }) { IsBackground = true }.Start();
        }
    }
}
