using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SystemFrameworks.DataObject;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> Edits and reads modules as the PropertyGrid does, and prepares the test's copy of the sample. </summary>
    internal static class Grid
    {
        /// <summary> Types a text into a property, as the PropertyGrid does through its converter. </summary>
        public static void Set(object module, string name, string text)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(module)[name];
            property.SetValue(module, property.Converter.ConvertFromString(text));
        }

        /// <summary> Whether the PropertyGrid shows the property: it asks for the browsable ones, hidden ones left out. </summary>
        public static bool Visible(object component, string name)
        {
            return TypeDescriptor.GetProperties(component, new Attribute[] { BrowsableAttribute.Yes })[name] != null;
        }

        /// <summary> A control and all the controls nested in it, as a form lays them out. </summary>
        public static Control[] Controls(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => Controls(c).Prepend(c)).ToArray();
        }

        public static string Get(object module, string name)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(module)[name];
            return property.Converter.ConvertToString(property.GetValue(module));
        }

        /// <summary> Every stateful property as the grid shows it, hidden ones included. </summary>
        public static string State(ModuleProperties module)
        {
            return string.Join("\n", TypeDescriptor.GetProperties(module).Cast<PropertyDescriptor>()
                .Where(p => p.Attributes[typeof(StatefulPropertyAttribute)] != null)
                .Select(p => p.Name + "=" + Get(module, p.Name)));
        }

        /// <summary> Types each text into its property; none is taken, and the messages say why. </summary>
        public static void AssertRefused(SampleProject sample, ModuleProperties module, string[][] edits, params string[] messages)
        {
            string before = State(module);
            foreach (string[] edit in edits)
                Set(module, edit[0], edit[1]);
            Assert.Equal(before, State(module));
            Assert.Equal(messages, sample.Messages);
        }

        /// <summary> Runs the action with the thread's culture set to the named one, then puts the previous culture back. </summary>
        public static void UnderCulture(string name, Action action)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try
            {
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary> Writes the reduced results (.phi) that a wind field run leaves for these sectors. </summary>
        public static void WriteReducedResults(SampleProject sample, params int[] sectors)
        {
            Directory.CreateDirectory(sample.File("windfield"));
            foreach (int sector in sectors)
                File.WriteAllText(sample.File("windfield", sector.ToString("000") + "_red.phi"), "");
        }

        public static readonly int[] SampleSectors = Enumerable.Range(0, 12).Select(i => i * 30).ToArray();

        /// <summary> Changes the test's copy of the layout file before it is opened. </summary>
        public static void EditLayout(SampleProject sample, string from, string to)
        {
            string text = File.ReadAllText(sample.LayoutFile);
            int at = text.IndexOf(from);
            Assert.True(at >= 0, from);
            File.WriteAllText(sample.LayoutFile, text.Substring(0, at) + to + text.Substring(at + from.Length));
        }
    }

    /// <summary> What the PropertyGrid hands an editor: the module and its property. </summary>
    internal class Context : ITypeDescriptorContext
    {
        public Context(object instance, string name)
        {
            Instance = instance;
            PropertyDescriptor = TypeDescriptor.GetProperties(instance)[name];
        }

        public IContainer Container { get { return null; } }
        public object Instance { get; private set; }
        public PropertyDescriptor PropertyDescriptor { get; private set; }
        public virtual object GetService(Type serviceType) { return null; }
        public bool OnComponentChanging() { return true; }
        public void OnComponentChanged() { }
    }
}
