/*
 * Tests the wind field settings of the sample project from start to end. Edit rewrites columns of
 * the copied project XML before Open reads it, Set assigns properties from their display text
 * through the grid helper, and Touch creates empty result files. Each test opens the project
 * through SampleProject, then reads or edits WindFieldProperties. It checks the values, the texts
 * kept by the recorder or by MessageBoxes, what Save refuses and what a reopen reads back. Refused
 * edits keep the old value and add a message, and under the licence seen here every request for
 * cores is refused.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SystemFrameworks.DataObject;
using SystemFrameworks.DataSet;
using SystemFrameworks.Enums;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The wind field module of the sample project, as the caller opens, edits and saves it. </summary>
    public class WindFieldTests
    {
        /// <summary>
        /// The recorder keeps each text as heading, colon and message. The first expected text ends
        /// with the url that was passed with it in brackets; the second was shown without a url.
        /// </summary>
        private const string Exceeded = "Error: Your licence allows 0 cores. Choose fewer parallel sectors or fewer cores per sector, or extend your licence. (https://evberen.example/licensing)";
        private const string TooLow = "Error: At least one core per sector is needed, and at least two with the parallel solvers. Your licence allows 0 cores.";

        /// <summary> Sets columns of a row in the copy of Sample.ws; "Sector" and "Cases" replace all their rows. </summary>
        private static SampleProject Edit(SampleProject sample, string table, params string[] nameValues)
        {
            // Edits only the first element named after the table under the root. The change takes
            // effect at the next Open, which reads the file again.
            XDocument doc = XDocument.Load(sample.ProjectFile);
            XElement row = doc.Root.Element(table);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                string name = nameValues[i];
                // Sector and Cases are stored as one child element per value. The old elements are
                // removed, and the semicolon-separated text is split into new ones in the given
                // order. Any other name overwrites an existing column or adds a new one.
                if (name == "Sector" || name == "Cases")
                {
                    row.Elements(name).Remove();
                    row.Add(nameValues[i + 1].Split(';').Select(v => new XElement(name, v)));
                }
                else if (row.Element(name) != null)
                    row.Element(name).Value = nameValues[i + 1];
                else
                    row.Add(new XElement(name, nameValues[i + 1]));
            }
            doc.Save(sample.ProjectFile);
            return sample;
        }

        private static void Touch(SampleProject sample, string folder, params string[] names)
        {
            Directory.CreateDirectory(sample.File(folder));
            foreach (string name in names)
                File.WriteAllText(sample.File(folder, name), "");
        }

        /// <summary> Sets properties from their texts as the property grid does, in the order given. </summary>
        private static void Set(object module, params string[] nameTexts)
        {
            // Pairs are applied in the order given, so each later setting sees the effect of the
            // earlier ones.
            for (int i = 0; i < nameTexts.Length; i += 2)
                Grid.Set(module, nameTexts[i], nameTexts[i + 1]);
        }

        [Fact]
        public void LoadTakesEveryColumnAndPicksTheClassByMesoInput()
        {
            using (var sample = new SampleProject().Open())
            {
                WindFieldProperties plain = sample.Project.WindFieldProperties;
                // Without mesoscale input the loader builds the boundary-layer subclass instead of
                // the base class.
                Assert.Equal("WindFieldBoundaryLayerProperties", plain.GetType().Name);
                // The sample holds 12 sectors at 30-degree steps, and SectorCount is the length of
                // that list.
                Assert.Equal("0;30;60;90;120;150;180;210;240;270;300;330", plain.Sector);
                Assert.Equal(12, plain.SectorCount);
                Assert.Equal("1", plain.Cases);
            }
            using (var sample = new SampleProject())
            {
                // Turning on UseMesoInput makes the loader build the base class. Every other
                // column is set as well, so the comparison below checks how each field is read.
                Edit(sample, "WindField", "MesoProjectName", "/meso/Meso.ws", "MesoscaleDataFolder", "/data/", "SectorInputType", "1",
                    "UseMesoInput", "true", "DoNesting", "1", "HeightBoundaryLayer", "800", "VelocityBoundaryLayer", "12",
                    "UseInputPreviousRun", "true", "BoundaryConditionTop", "2", "Sweep", "250", "HeightReducedWindData", "400",
                    "IsCoriolis", "true", "Latitude", "60", "Temperature", "4", "ReferenceTemperature", "290",
                    "TemperatureGradient", "1.5", "MoninObukhovLength", "-200", "ConvergenceWizard", "true", "ConvergenceValue", "0.01",
                    "AirDensity", "1.2", "ReferenceHeight", "10", "WindspeedInReferenceHeight", "8", "TurbMod", "4",
                    "MonitoringSpotValueXpos", "1", "MonitoringSpotValueYpos", "6001000.5", "MonitoringSpotValueZpos", "70",
                    "MonitoringFieldValue", "21", "ParallelCores", "3", "ParallelSimulationsPerCore", "4", "RadialDistribution", "2",
                    "KESource", "0.5", "RunInBatchMode", "true", "Sector", "90;10", "Cases", "5;3");
                // Open reads the file that was just edited.
                WindFieldProperties w = sample.Open().Project.WindFieldProperties;

                Assert.Equal(typeof(WindFieldProperties), w.GetType());
                // Codes in the XML turn into members: SectorInputType 1 gives specified sectors,
                // TurbMod 4 gives RNG k-epsilon and MonitoringFieldValue 21 gives
                // VelocityVectorXY. ParallelCores is read into ParallelSectors, and
                // ParallelSimulationsPerCore into a short NumberOfCoresPerSector. Loading keeps
                // the saved order 90;10, while grid edits sort the list.
                Assert.Equal(new object[] { "/meso/Meso.ws", "/data/", SectorInputEnum.SectorsSpecified, true, DoNestingTypeEnum.NestingActivateEvbeRen,
                    800f, 12f, true, BoundaryConditionTopEnum.NoFrictionWall, 250, 400, true, 60, TemperatureTypeEnum.TempInitFromWSProject,
                    290f, 1.5f, -200, true, 0.01f, 1.2f, 10f, 8f, TurbulenceModelEnum.RNGKEpsilon, CoordinateSystemDefinition.CoordinateSystem.Global,
                    MonitoringFieldValueEnum.VelocityVectorXY, SolverEnum.GCV, 3, (short)4, RadialDistributionEnum.Polinomial, 0.5f, true, "90;10", 2, "5;3" },
                    new object[] { w.MesoScaleProjectName, w.MesoscaleDataFolder, w.SectorInputType, w.UseMesoInput, w.DoNesting,
                    w.HeightBoundaryLayer, w.Velocity, w.UseInputPreviousRun, w.BoundaryConditionTop, w.Sweep, w.HeightReducedDataBase, w.IsCoriolis, w.Latitude, w.Temperature,
                    w.ReferenceTemperature, w.TemperatureGradient, w.MoninObukhovLength, w.ConvergenceWizard, w.ConvergenceValue, w.AirDensity, w.ReferenceHeight, w.WindspeedInReferenceHeight, w.TurbulenceModel, w.MonitoringSpotValueCoord,
                    w.MonitoringFieldValue, w.Solver, w.ParallelSectors, w.NumberOfCoresPerSector, w.RadialDistribution, w.KeSource, w.RunInBatchMode, w.Sector, w.SectorCount, w.Cases });
                // X lay outside the terrain (500000..505000) and moved to its middle; Y lay inside.
                Assert.Equal(new[] { "502500", "6001000.5", "70" }, new[] { w.MonitoringSpotValueXpos, w.MonitoringSpotValueYpos, w.MonitoringSpotValueZpos });
            }
        }

        [Fact]
        public void EditsThroughTheGridAreSavedAndReadBack()
        {
            // The model height in the CFD table is set to 1000. The boundary-layer height and the
            // reduced-data height are checked against that value.
            using (var sample = Edit(new SampleProject(), "CFD", "Height", "1000").Open())
            {
                WindFieldProperties w = sample.Project.WindFieldProperties;
                // A count spreads that many sectors over 360 degrees and cuts each start to a
                // whole degree. 360/7 is about 51.43, so the starts are 0, 51, 102 (102.86 cut
                // down), 154, 205, 257 and 308.
                Set(w, "SectorCount", "7");
                Assert.Equal("0;51;102;154;205;257;308", w.Sector);
                Set(w, "SectorInputType", "Specified sectors", "Sector", " 90;0;400;30; ", "Cases", "5;3", "HeightBoundaryLayer", "800",
                    "Velocity", "12", "BoundaryConditionTop", "No friction wall", "Solver", "Segregated", "Sweep", "250",
                    "ConvergenceWizard", "True", "ConvergenceValue", "0.01", "MonitoringSpotValueCoord", "Local");
                // Switching to local coordinates recomputes the X spot as 2500, the middle of the
                // 5000-wide terrain.
                Assert.Equal("2500", w.MonitoringSpotValueXpos);
                Set(w, "MonitoringSpotValueXpos", "1000", "MonitoringSpotValueZpos", "", "MonitoringFieldValue", "Pressure",
                    "HeightReducedDataBase", "1000", "RunInBatchMode", "True", "IsCoriolis", "True", "Latitude", "-60",
                    "TurbulenceModel", "RNG k-epsilon", "Temperature", "From Monin-Obukhov length", "ReferenceTemperature", "290",
                    "TemperatureGradient", "-1.5", "MoninObukhovLength", "-200", "AirDensity", "2", "ReferenceHeight", "10",
                    "WindspeedInReferenceHeight", "8", "RadialDistribution", "Polynomial", "KeSource", "0.5");
                // Every value here is in range, so the recorder stays empty.
                Assert.Empty(sample.Messages);
                // The text " 90;0;400;30; " was trimmed, the out-of-range 400 dropped and the rest
                // sorted, giving 0;30;90. Cases 5;3 became 3;5 the same way.
                Assert.Equal("0;30;90", w.Sector);
                Assert.Equal("3;5", w.Cases);
                // The snapshot text holds every shown setting; these three are hidden here.
                string edited = w.ToString() + w.TemperatureGradient + w.RadialDistribution + w.KeSource;

                // Save writes the sorted lists into the typed data set as one row per sector and
                // one row per case.
                sample.Caller.Save();
                ProjectParameters saved = sample.Caller.ProjectParameters;
                Assert.Equal(new[] { 0, 30, 90 }, saved.WindField[0].GetSectorRows().Select(r => r.Sector_Column));
                Assert.Equal(new[] { 3, 5 }, saved.WindField[0].GetCasesRows().Select(r => r.Cases_Column));

                // The snapshot text must match after reopening, so every setting survives the
                // save.
                w = sample.Open().Project.WindFieldProperties;
                Assert.Equal(edited, w.ToString() + w.TemperatureGradient + w.RadialDistribution + w.KeSource);
                // X keeps the 1000 that was set and Y reads 2500. The Z spot, set empty, comes
                // back as 80.
                Assert.Equal(new[] { "Local", "1000", "2500", "80" }, new[] { w.MonitoringSpotValueCoord.ToString(), w.MonitoringSpotValueXpos, w.MonitoringSpotValueYpos, w.MonitoringSpotValueZpos });
            }
        }

        [Fact]
        public void ASpotSavedUnderACommaCultureIsReadBack()
        {
            // Under a culture with a comma as the decimal mark, the grid accepts "6001000,5". The
            // property texts come back in that same culture, which float.Parse also uses here.
            Grid.UnderCulture("de-DE", () =>
            {
                using (var sample = new SampleProject().Open())
                {
                    Set(sample.Project.WindFieldProperties, "MonitoringSpotValueYpos", "6001000,5", "MonitoringSpotValueZpos", "70,5");
                    sample.Caller.Save();
                    WindFieldProperties w = sample.Open().Project.WindFieldProperties;
                    Assert.Equal(new[] { 6001000.5f, 70.5f }, new[] { float.Parse(w.MonitoringSpotValueYpos), float.Parse(w.MonitoringSpotValueZpos) });
                }
            });
        }

        [Fact]
        public void OutOfRangeValuesAreRefusedWithTheirMessageAndTheOldValueStays()
        {
            using (var sample = Edit(new SampleProject(), "CFD", "Height", "1000").Open())
            {
                WindFieldProperties w = sample.Project.WindFieldProperties;
                // The snapshot is taken first. Every assignment below breaks a rule and must leave
                // the snapshot unchanged.
                string before = w.ToString();
                w.Sector = "0;x";
                w.Cases = "1;2.5";
                // A count above 360 is refused without a message; the expected list has no entry
                // for it.
                w.SectorCount = 361;
                // 1001 is one above the model height of 1000 set through Edit.
                w.HeightBoundaryLayer = 1001;
                w.Velocity = -1;
                w.Sweep = 0;
                w.ConvergenceValue = 1.5f;
                // 499999 is one below the terrain's X range of 500000 to 505000. 6005001 is one
                // above its Y range of 6000000 to 6005000.
                w.MonitoringSpotValueXpos = "499999";
                w.MonitoringSpotValueYpos = "6005001";
                // Both sides of the range are tried, and each gives its own message.
                w.HeightReducedDataBase = -1;
                w.HeightReducedDataBase = 1001;
                w.Latitude = 91;
                w.ReferenceTemperature = 229;
                w.TemperatureGradient = 11;
                w.MoninObukhovLength = 0;
                w.MoninObukhovLength = 10001;
                w.AirDensity = 0;
                w.ReferenceHeight = -1;
                w.WindspeedInReferenceHeight = -1;
                w.KeSource = -1;
                // A missing folder is refused with an error. A blank project name is refused with
                // a warning only.
                w.MesoscaleDataFolder = sample.File("nowhere");
                w.MesoScaleProjectName = " ";
                // The parallel solver is accepted without a message. The field value chosen while
                // it is set is refused. Switching back to GCV restores the solver, so the snapshot
                // still matches.
                w.Solver = SolverEnum.Parallel;
                Assert.Equal(MonitoringFieldValueEnum.NoFieldValueChosen, w.MonitoringFieldValue);
                w.MonitoringFieldValue = MonitoringFieldValueEnum.Pressure;
                w.Solver = SolverEnum.GCV;

                Assert.Equal(before, w.ToString());
                // One message per refused assignment, in the order of the assignments, 22 in all.
                Assert.Equal(new[] {
                    "Invalid input: 'x' is not a whole number. Give whole numbers separated by ';'.",
                    "Invalid input: '2.5' is not a whole number. Give whole numbers separated by ';'.",
                    "Error: The height of the boundary layer must be greater than or equal to 0 and must not exceed 1000, which is the height of the model as defined in the terrain module",
                    "Error: The velocity at the top of the boundary layer must be greater than or equal to 0",
                    "Error: Sweep must be greater than or equal to 1",
                    "Error: The value in Convergence criteria must be in the interval [0;1]",
                    "Error: Please note that this location is outside the X-range of the terrain (500000 to 505000)",
                    "Error: Please note that this position is outside the Y-range of the terrain (6000000 to 6005000)",
                    "Error: Value must be greater than or equal to zero",
                    "Error: The height can not exceed the maximum height, set to 1000 in the terrain module",
                    "Error: Latitude must be within range [-90,90]",
                    "Error: Reference Temperature must be within range [230,350]",
                    "Error: Temperature Gradient must be within range [-10,10]",
                    "Error: Monin-Obukhov length cannot be zero.",
                    "Error: Monin-Obukhov length must be within range [-10000,10000].",
                    "Error: Air Density must be within range (0,2].",
                    "Error: Reference Height must be a non negative value.",
                    "Error: Windspeed In Reference Height must be a non negative value.",
                    "Error: The KE source must not be negative.",
                    "Error: Directory doesn't exist. \nIf you want to create a new one, use the (...) button.",
                    "Warning: You must specify a valid EvbeRen project name or select the LogProfiles setting for the Boundary condition variable",
                    "Error: A monitored field value cannot be set with the parallel solvers." }, sample.Messages);
            }
        }

        [Fact]
        public void EveryRequestForCoresIsRefusedByTheLicence()
        {
            // Both values are loaded from the file and stay at 3 and 4, although the licence
            // allows no cores.
            using (var sample = Edit(new SampleProject(), "WindField", "ParallelCores", "3", "ParallelSimulationsPerCore", "4").Open())
            {
                WindFieldProperties w = sample.Project.WindFieldProperties;
                // With the default solver CoreUsage is 3, the parallel sectors. With ParallelGCV
                // it is 3 × 4 = 12.
                Assert.Equal(3, w.CoreUsage);
                // AllowToRun refuses and records the exceeded message.
                Assert.False(w.AllowToRun());
                // Each setter over the licence is refused with the exceeded message. Zero cores
                // per sector gets the too-low message instead.
                w.ParallelSectors = 2;
                w.NumberOfCoresPerSector = 3;
                w.NumberOfCoresPerSector = 0;
                Assert.False(w.ValidateParallelSectors(360));
                Assert.False(w.ValidateNumberOfCoresPerSector(1));
                // Changing the solver adds no message; only ValidateCoreUsage reports.
                w.Solver = SolverEnum.ParallelGCV;
                Assert.Equal(12, w.CoreUsage);
                Assert.False(w.ValidateCoreUsage());

                // The refused edits keep the loaded 3 and 4. The seven messages follow the call
                // order, and the too-low text appears only for the zero.
                Assert.Equal(new object[] { 3, (short)4 }, new object[] { w.ParallelSectors, w.NumberOfCoresPerSector });
                Assert.Equal(new[] { Exceeded, Exceeded, Exceeded, TooLow, Exceeded, Exceeded, Exceeded }, sample.Messages);
            }
        }

        [Fact]
        public void ResultFilesOfARunAreFoundAndTheMissingOnesListed()
        {
            using (var sample = new SampleProject().Open())
            {
                // A sector's result counts as present under .phi, .phida and their .Z or .7z
                // forms, so only 120 is missing for this project. In the meso project 000.phi is
                // found while 030 to 120 have no files; 330 is outside the list.
                Touch(sample, "windfield", "000.phi", "030.phi.Z", "060.phida.7z", "090.phida", "000_red.phi", "090_red.phi");
                Touch(sample, Path.Combine("meso", "windfield"), "000.phi", "330.phida.Z");
                // Case 3 has a mesoscale data file, so only case 7 is missing.
                Touch(sample, "mesodata", "003_mesoscale.dws");
                WindFieldProperties w = sample.Project.WindFieldProperties;
                w.Sector = "0;30;60;90;120";
                w.Cases = "3;7";
                w.MesoScaleProjectName = sample.File("meso", "Meso.ws");
                w.MesoscaleDataFolder = sample.File("mesodata");

                // The data folder is stored with a separator appended.
                Assert.Equal(sample.File("mesodata") + Path.DirectorySeparatorChar, w.MesoscaleDataFolder);
                Assert.Equal(new[] { 120 }, w.GetAnglesForMissingPhiFileNames());
                Assert.Equal(new[] { 30, 60, 90, 120 }, w.GetAnglesForMissingMesoPhiFileNames());
                Assert.Equal(new[] { 7 }, w.GetAnglesForMissingMesoFileNames());
                // Sectors 0 and 90 are reported, joined by "; ". Their order is not fixed, so they
                // are sorted before the comparison.
                Assert.Equal(new[] { 0, 90 }, w.GetSectorsRun().Split(new[] { "; " }, StringSplitOptions.None).Select(int.Parse).OrderBy(a => a));
                // The Mast climatology has 12 sectors.
                Assert.Equal(new[] { 30, 60, 120, 150, 180, 210, 240, 270, 300, 330 }.Select(a => a.ToString("000") + "_red.phi"), w.GetMissingRedPhiFileNames());
                // Only the meso lookup records a message: one warning listing its missing angles.
                Assert.StartsWith("Warning: The mesoscale project has not produced wind data for the following sector angles:\n   30;60;90;120\n", sample.Messages.Single());
            }
        }

        [Fact]
        public void SaveIsRefusedWhileResultsToStartFromAreMissing()
        {
            using (var sample = new SampleProject().Open())
            {
                WindFieldProperties w = sample.Project.WindFieldProperties;
                using (var boxes = new MessageBoxes())
                {
                    // While the windfield folder does not exist, the lookup opens a message box
                    // naming the folder and then throws.
                    Assert.Throws<ApplicationException>(() => w.GetAnglesForMissingPhiFileNames());
                    Assert.StartsWith("The nesting project folder: " + sample.File("windfield"), boxes.Texts.Single());
                }
                Touch(sample, "windfield", "000.phi", "030.phi", "060.phi");
                w.Sector = "0;30;60;90";
                // Turning on UseInputPreviousRun checks that each listed sector has a result.
                // Sector 90 lacks one, so the flag stays off and a warning names that angle.
                w.UseInputPreviousRun = true;
                Assert.False(w.UseInputPreviousRun);
                Assert.StartsWith("Warning: The current project has not produced wind data for the following sector angle:\n   90\n", sample.Messages.Single());
                w.Sector = "0;30;60";
                w.UseInputPreviousRun = true;
                Assert.True(w.UseInputPreviousRun);
                // Once every listed sector has a result, the flag stays on and Save succeeds.
                sample.Caller.Save();

                File.Delete(sample.File("windfield", "030.phi"));
                string file = File.ReadAllText(sample.ProjectFile);
                // Save checks the results again and throws before writing, so the project file
                // keeps its earlier text.
                var refused = Assert.Throws<ApplicationException>(() => sample.Caller.Save());
                Assert.StartsWith("Module WindField: The current project has not produced wind data for the following sector angle:\n   30", refused.Message);
                Assert.Equal(file, File.ReadAllText(sample.ProjectFile));
            }
        }

        [Fact]
        public void SaveRefusesAnIllegalNestingAndTemperatureMix()
        {
            using (var sample = new SampleProject().Open())
            {
                Touch(sample, Path.Combine("meso", "windfield"), "000.phi", "030.phi");
                WindFieldProperties w = sample.Project.WindFieldProperties;
                w.Sector = "0;30";
                // Save checks nesting and temperature against each other. Mesoscale temperature is
                // refused without nesting, and nesting is refused without a valid project file.
                // With both set, Save still refuses the mesoscale temperature. Only the project
                // temperature lets Save pass.
                w.Temperature = TemperatureTypeEnum.TempInitFromMesoscale;
                Assert.Contains("initialization from mesoscale for the temperature while nesting is disregarded",
                    Assert.Throws<ApplicationException>(() => sample.Caller.Save()).Message);
                w.DoNesting = DoNestingTypeEnum.NestingActivateEvbeRen;
                Assert.Contains("you must specify a valid EvbeRen project file", Assert.Throws<ApplicationException>(() => sample.Caller.Save()).Message);
                w.MesoScaleProjectName = sample.File("meso", "Meso.ws");
                Assert.Contains("you may only specify either", Assert.Throws<ApplicationException>(() => sample.Caller.Save()).Message);
                w.Temperature = TemperatureTypeEnum.TempInitFromWSProject;
                sample.Caller.Save();

                // After the reload the base class is built, because the saved nesting goes with
                // mesoscale input.
                w = sample.Open().Project.WindFieldProperties;
                Assert.Equal(new object[] { typeof(WindFieldProperties), DoNestingTypeEnum.NestingActivateEvbeRen, TemperatureTypeEnum.TempInitFromWSProject },
                    new object[] { w.GetType(), w.DoNesting, w.Temperature });
            }
        }

        [Fact]
        public void SwitchingNestingOffPutsABoundaryLayerObjectWithTheSameSettingsIntoTheSlot()
        {
            using (var sample = new SampleProject().Open())
            {
                WindFieldProperties w = sample.Project.WindFieldProperties;
                w.SectorCount = 4;
                w.SectorInputType = SectorInputEnum.SectorsSpecified;
                w.ConvergenceValue = 0.01f;
                w.RunInBatchMode = true;
                w.Sweep = 250;
                // The snapshot of the settings is taken before the toggling; each round must
                // reproduce it.
                string settings = w.ToString();
                // The toggle runs twice, so the object that replaced the first one must also
                // switch and come back.
                for (int i = 0; i < 2; i++)
                {
                    WindFieldProperties nesting = sample.Project.WindFieldProperties;
                    // Choosing nesting turns UseMesoInput on. Choosing Disregard puts a new
                    // boundary-layer object with the same settings into the project. A reference
                    // held from before then points to the old object, so w is fetched again.
                    Set(nesting, "DoNesting", "From EvbeRen project");
                    Assert.True(nesting.UseMesoInput);
                    Set(nesting, "DoNesting", "Disregard");
                    w = sample.Project.WindFieldProperties;
                    Assert.NotSame(nesting, w);
                    Assert.Equal("WindFieldBoundaryLayerProperties", w.GetType().Name);
                    Assert.Equal(settings, w.ToString());
                }
                Assert.Equal(new object[] { 4, SectorInputEnum.SectorsSpecified, 0.01f, true }, new object[] { w.SectorCount, w.SectorInputType, w.ConvergenceValue, w.RunInBatchMode });
            }
        }

        [Fact]
        public void SectorsOfARunAreSplitIntoBlocksOnePerCore()
        {
            using (var sample = new SampleProject().Open())
            {
                WindFieldProperties w = sample.Project.WindFieldProperties;
                // No blocks exist until a list is protected for the run and ParallelSectorSetup
                // splits it.
                Assert.False(w.Sectors.HasSectors());
                w.Sectors.ProtectSectorListToRun(w.Sector);
                w.ParallelSectorSetup();
                // Sectors are numbered from 1 by position. With the sample's setup, 12 follows 11
                // and the last sector has no next one.
                Assert.Equal(new int?[] { 12, null }, new[] { w.GetNextSector(11), w.GetNextSector(12) });

                w = Edit(sample, "WindField", "ParallelCores", "2").Open().Project.WindFieldProperties;
                WindFieldSectors sectors = w.Sectors;
                // Five sectors over two cores split 3 and 2. Block 0 holds sectors 1 to 3 and
                // block 1 holds 4 and 5.
                sectors.ProtectSectorListToRun("0;72;144;216;288");
                w.ParallelSectorSetup();

                Assert.True(sectors.HasSectors());
                Assert.Equal(new[] { 1, 2, 3 }, sectors.GetSectors(0));
                Assert.Equal(new[] { 4, 5 }, sectors.GetSectors(1));
                // GetStartSector takes a block index. GetLastSector and GetCoreId take a sector
                // number and return the last sector and the index of its block.
                Assert.Equal(new[] { 1, 4 }, new[] { sectors.GetStartSector(0), sectors.GetStartSector(1) });
                Assert.Equal(new[] { 3, 5 }, new[] { sectors.GetLastSector(2), sectors.GetLastSector(4) });
                Assert.Equal(new[] { 0, 1 }, new[] { sectors.GetCoreId(3), sectors.GetCoreId(4) });
                // GetNextSector returns null at the last sector of each block, so a walk never
                // crosses into another block.
                Assert.Equal(new int?[] { 3, null, 5, null }, new[] { w.GetNextSector(2), w.GetNextSector(3), w.GetNextSector(4), w.GetNextSector(5) });
                // A sector number outside 1 to 5, 0 included, throws "Sector not found".
                Assert.Equal("Sector not found", Assert.Throws<ApplicationException>(() => sectors.GetCoreId(6)).Message);
                Assert.Equal("Sector not found", Assert.Throws<ApplicationException>(() => sectors.GetLastSector(0)).Message);
                // A shorter sector list lowers the parallel sectors to its length.
                w.Sector = "90";
                // ParallelSectors is lowered from 2 to 1, the length of the new list.
                Assert.Equal(1, w.ParallelSectors);
            }
        }
    }
}
