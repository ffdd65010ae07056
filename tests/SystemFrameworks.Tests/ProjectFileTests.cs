/*
 * Tests round trips through the project (.ws) file, the layout (.lws) readers of DataSetStore and
 * the layout list. Each test builds a SampleProject in a using block so that its files are removed
 * afterwards. Each test edits files on disk directly, then reads them back through sample.Open()
 * or DataSetStore.Value to see what the code kept, refused or restored.
 */
using System;
using System.IO;
using System.Linq;
using SystemFrameworks.Common;
using SystemFrameworks.DataSet;
using SystemFrameworks.Example;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> Reading and writing the project file (.ws), the layout list and the layout files (.lws). </summary>
    public class ProjectFileTests
    {
        [Fact]
        public void ProjectFileIsStampedWithTheLicenceHolderAndWrittenBack()
        {
            using (var sample = new SampleProject())
            {
                // The licence holder on disk is overwritten before opening, and the assertion
                // after Open shows that the opened project still carries the expected holder,
                // whatever the file says.
                File.WriteAllText(sample.ProjectFile, File.ReadAllText(sample.ProjectFile).Replace("<LicenseHolder>EvbeRen AS<", "<LicenseHolder>Someone else<"));
                sample.Open();
                Assert.Equal("EvbeRen AS", sample.Project.LicenseHolder);

                // A terrain edit gives Save something to write, so the file is rewritten with the
                // expected holder again, and reopening proves that the roughness value survived
                // the round trip.
                sample.Project.DTMProperties.Roughness = "0.05";
                sample.Caller.Save();
                Assert.Contains("<LicenseHolder>EvbeRen AS<", File.ReadAllText(sample.ProjectFile));
                sample.Open();
                Assert.Equal("0.05", sample.Project.DTMProperties.Roughness);
            }
        }

        [Fact]
        public void MissingAndUnreadableProjectOrLayoutFilesAreRefused()
        {
            using (var sample = new SampleProject())
            {
                DataSetStore store = DataSetStore.Value;
                // A missing file comes out as a plain FileNotFoundException.
                Assert.Throws<FileNotFoundException>(() => store.ReadProjectParameters(sample.File("Missing.ws")));
                Assert.Throws<FileNotFoundException>(() => store.ReadLayoutParameters(sample.File("Missing.lws")));
                // A file that exists but cannot be parsed, whether truncated XML or plain text, is
                // reported as an ApplicationException whose message prefix names the kind of file.
                File.WriteAllText(sample.File("Broken.ws"), "<ProjectParameters><DTM>");
                File.WriteAllText(sample.File("Broken.lws"), "not a layout");
                Assert.StartsWith("Error when reading project file", Assert.Throws<ApplicationException>(() => store.ReadProjectParameters(sample.File("Broken.ws"))).Message);
                Assert.StartsWith("Error when reading layout file", Assert.Throws<ApplicationException>(() => store.ReadLayoutParameters(sample.File("Broken.lws"))).Message);
            }
        }

        [Fact]
        public void LayoutListKeepsLayoutsWithFileAndFolderAndAddsOrphans()
        {
            using (var sample = new SampleProject())
            {
                string listFile = sample.File("LayoutList.xml");
                LayoutList list = DataSetStore.Value.ReadLayoutList(listFile);
                // Layout1 loses its row: its .lws and folder make it an orphan that comes back.
                list.Layout[0].Delete();
                // Three rows with defective disk state: NoFolder gets only its .lws, NoFile gets
                // only its folder, and Twice gets both but is listed twice.
                list.Layout.AddLayoutRow("NoFolder", DateTime.MinValue, "NoFolder", "NoFolder.lws");
                list.Layout.AddLayoutRow("NoFile", DateTime.MinValue, "NoFile", "NoFile.lws");
                list.Layout.AddLayoutRow("Twice", DateTime.MinValue, "Twice", "Twice.lws");
                list.Layout.AddLayoutRow("Twice", DateTime.MinValue, "Twice", "Twice.lws");
                // The list is written before the files and folders exist, so the read on the next
                // pass judges every row against the disk as it stands at that point.
                DataSetStore.Value.WriteLayoutList(list, listFile);
                File.Copy(sample.LayoutFile, sample.File("NoFolder.lws"));
                Directory.CreateDirectory(sample.File("NoFile"));
                File.Copy(sample.LayoutFile, sample.File("Twice.lws"));
                Directory.CreateDirectory(sample.File("Twice"));

                list = DataSetStore.Value.ReadLayoutList(listFile);
                // Worked result: Twice is kept once, while NoFolder and NoFile are dropped because
                // each lacks either its file or its folder. Layout1 is appended after the kept
                // rows because its .lws and folder exist without a row.
                Assert.Equal(new[] { "Twice", "Layout1" }, list.Layout.Cast<LayoutList.LayoutRow>().Select(l => l.ShortName));
                // The orphan comes back under its own name, so later lookups by name still find
                // Layout1.
                Assert.Equal("Layout1", list.Layout[1].Name);
                // The layout found again opens.
                sample.Open();
            }
        }
    }
}
