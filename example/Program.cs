/*
 * Runs the library from the command line. It starts the environment, opens the project and layout
 * named by the first two arguments, and prints every module's grid-visible properties. It then
 * applies each further Module.Property=value argument through the property's converter and saves.
 * ModuleNames must keep the order of Caller.Modules, because names and modules are paired by
 * index. Before and after saving it prints whether any module has unsaved changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using SystemFrameworks.DataObject;
using SystemFrameworks.Interfaces;

namespace SystemFrameworks.Example
{
    /// <summary>
    /// Opens a project as the program's main window does, prints each module's properties as
    /// the property grid shows them, and applies and saves Module.Property=value changes.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Entry i names Caller.Modules[i], so Terrain is the DTM module and Energy the last one.
        /// </summary>
        private static readonly string[] ModuleNames = { "Terrain", "WindField", "Objects", "Results", "WindResources", "Energy" };

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SystemFrameworks.Example.exe <project.ws> <layout> [Module.Property=value ...]");
                Console.Error.WriteLine("modules: " + string.Join(", ", ModuleNames));
                // Exit code 2 marks a usage error, and nothing is opened.
                return 2;
            }

            Caller.StartEnvironment();
            Caller caller = Caller.OpenProject(args[0], args[1], new ConsoleMessages());
            ModuleProperties[] modules = caller.Modules;
            for (int i = 0; i < modules.Length; i++)
            {
                Console.WriteLine("[" + ModuleNames[i] + "]");
                foreach (PropertyDescriptor property in GridProperties(modules[i]))
                    Console.WriteLine("  " + property.DisplayName + " = " + property.Converter.ConvertToString(property.GetValue(modules[i])));
            }

            string[] changes = args.Skip(2).ToArray();
            // Without change arguments the project is only printed and never saved.
            if (changes.Length == 0)
                return 0;
            foreach (string change in changes)
            {
                // Both positions are first occurrences. For "Terrain.Roughness=0.05" dot is 7 and
                // equals is 17, so the module is "Terrain", the property is the 9 characters from
                // 8, "Roughness", and the value is "0.05". A missing '=' gives -1, which is below
                // dot and throws.
                int dot = change.IndexOf('.'), equals = change.IndexOf('=');
                if (dot < 0 || equals < dot)
                    throw new ArgumentException("Expected Module.Property=value, got '" + change + "'.");
                // A module name not in ModuleNames makes IndexOf return -1, and the array access
                // then throws.
                ModuleProperties module = modules[Array.IndexOf(ModuleNames, change.Substring(0, dot))];
                PropertyDescriptor property = GridProperties(module)[change.Substring(dot + 1, equals - dot - 1)];
                // The text goes through the property's own converter, the same path as text typed
                // into the grid.
                property.SetValue(module, property.Converter.ConvertFromString(change.Substring(equals + 1)));
            }
            // Save resets each module's saved property list, so the second line prints false.
            Console.WriteLine("Changes before saving: " + modules.Any(m => m.HasChanges()));
            caller.Save();
            Console.WriteLine("Changes after saving: " + modules.Any(m => m.HasChanges()));
            return 0;
        }

        /// <summary> The properties the property grid shows: browsable ones, hidden ones left out, sorted. </summary>
        private static PropertyDescriptorCollection GridProperties(ModuleProperties module)
        {
            // Properties with no Browsable attribute pass the filter, because
            // BrowsableAttribute.Yes is also the default.
            return TypeDescriptor.GetProperties(module, new Attribute[] { BrowsableAttribute.Yes });
        }

        /// <summary>
        /// OpenProject sets this as every module's user notifier, so module messages go to standard
        /// output.
        /// </summary>
        private class ConsoleMessages : IUserMessageMonitor
        {
            public void ShowMessage(string heading, string message)
            {
                Console.WriteLine(heading + ": " + message);
            }

            public void ShowMessage(string heading, string message, string url)
            {
                Console.WriteLine(heading + ": " + message + " (" + url + ")");
            }
        }
    }
}
