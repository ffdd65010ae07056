/*
 * Tests that the property grid follows the chosen language: display names and descriptions, enum
 * texts in both directions, property order, read-only flags and attribute-named properties. The
 * environment or sample project is started first, so resources can be loaded. The language test
 * writes resource files into the shared application folder, switches the language and reloads the
 * resources. Its finally block puts back English and deletes those files, so tests that run later
 * see the default texts.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using EvbeRen.Complete.Common;
using SystemFrameworks.DataObject;
using SystemFrameworks.Editor;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The property grid in the user's language: names, descriptions, enum texts, order. </summary>
    public class LocalisedGridTests
    {
        [Fact]
        public void EveryEnumConverterTranslatesBothWays()
        {
            SampleProject.StartEnvironment();
            // Every converter in the assembly starts on a list, and is crossed off once it is
            // found attached somewhere.
            var converters = typeof(EvbeRenEnumConverter).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(EvbeRenEnumConverter))).ToList();
            // Converters are attached to enum-typed properties or to the enums themselves.
            var uses = typeof(EvbeRenEnumConverter).Assembly.GetTypes().SelectMany(t => t.GetProperties().Select(p => (member: (MemberInfo)p, type: p.PropertyType)))
                .Concat(typeof(EvbeRenEnumConverter).Assembly.GetTypes().Where(t => t.IsEnum).Select(t => (member: (MemberInfo)t, type: t)));
            foreach (var use in uses)
            {
                TypeConverterAttribute attribute = use.member.GetCustomAttribute<TypeConverterAttribute>(false);
                // The attribute names its converter type, and that type is resolved from the name.
                Type converterType = attribute == null ? null : Type.GetType(attribute.ConverterTypeName);
                // Remove fails for members without a converter or not of this kind, and for
                // converters already checked. Each converter is therefore tested once.
                if (!converters.Remove(converterType))
                    continue;
                // The converter is built for the enum type of the member it is attached to.
                var converter = (TypeConverter)Activator.CreateInstance(converterType, use.type);
                foreach (object value in Enum.GetValues(use.type))
                {
                    // Each value is shown as its translated text and is read back from its plain
                    // name.
                    Assert.Equal(Resource.Translate(value.ToString()), converter.ConvertToString(value));
                    Assert.Equal(value, converter.ConvertFromString(value.ToString()));
                }
                // The texts that the converter offers for choice convert back.
                foreach (DictionaryEntry choice in (Hashtable)typeof(EvbeRenEnumConverter).GetField("ht", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(converter))
                {
                    Assert.Equal(choice.Key, converter.ConvertToString(choice.Value));
                    Assert.Equal(choice.Value, converter.ConvertFromString((string)choice.Key));
                }
            }
            // A converter still on the list is not attached to any property or enum.
            Assert.Empty(converters);
        }

        [Fact]
        public void GridShowsTheChosenLanguageAndKeysWithoutText()
        {
            string folder = EvbeRenEnvironment.Value.EvbeRenFolder;
            // The German gui file gets real texts. The others are written empty, just so the files
            // exist.
            string[] files = { "gui.de.resources", "report.de.resources", "report.resources", "gui.fr.resources", "gui.zh.resources", "report.zh.resources" };
            using (var sample = new SampleProject().Open())
            {
                try
                {
                    using (var german = new ResourceWriter(Path.Combine(folder, files[0])))
                    {
                        // Cloning the current texts lets the German file carry every key, with
                        // only three replaced.
                        var texts = (Hashtable)Resource.Get().Clone();
                        texts["EnergyWakeModel"] = "Nachlaufmodell";
                        texts["EnergyWakeModelDesc"] = "Modell der Nachlaufverluste";
                        texts["WakeModel1"] = "Modell 1";
                        foreach (DictionaryEntry entry in texts)
                            german.AddResource((string)entry.Key, (string)entry.Value);
                    }
                    foreach (string file in files.Skip(1))
                        File.WriteAllText(Path.Combine(folder, file), "");
                    // Only de, en and zh-CHS are listed. The fr gui file does not make French
                    // available.
                    Assert.Equal(new[] { "de", "en", "zh-CHS" }, Language.GetAvailableLanguages().OrderBy(l => l));

                    Language.Lang = "de";
                    // Setting the language alone is not enough; the resources are read again so
                    // the grid sees them.
                    Resource.Get().ReadResources();
                    EnergyProperties energy = sample.Project.EnergyProperties;
                    PropertyDescriptor wakeModel = TypeDescriptor.GetProperties(energy)["EnergyWakeModel"];
                    Assert.Equal("Nachlaufmodell", wakeModel.DisplayName);
                    Assert.Equal("Modell der Nachlaufverluste", wakeModel.Description);
                    // The German choice text converts back to the enum value.
                    wakeModel.SetValue(energy, wakeModel.Converter.ConvertFromString("Modell 1"));
                    Assert.Equal(WakeTypeEnum.WakeModel1, energy.EnergyWakeModel);

                    // Keys without a text show as they stand.
                    PropertyDescriptor density = TypeDescriptor.GetProperties(energy)["Density"];
                    Assert.Equal("Density", density.DisplayName);
                    Assert.Equal("DensityDesc", density.Description);
                }
                finally
                {
                    // Restored even if an assertion fails, so later tests read English.
                    Language.Lang = "en";
                    Resource.Get().ReadResources();
                    foreach (string file in files)
                        File.Delete(Path.Combine(folder, file));
                }
            }
        }

        [Fact]
        public void PropertySorterOrdersEnergyPropertiesByPropertyOrder()
        {
            using (var sample = new SampleProject().Open())
            {
                EnergyProperties energy = sample.Project.EnergyProperties;
                // EnergyProperties gets its PropertySorter as its type converter.
                TypeConverter sorter = TypeDescriptor.GetConverter(energy);
                Assert.IsType<PropertySorter>(sorter);
                // Only browsable properties are asked for, as the grid asks for them.
                string[] names = sorter.GetProperties(null, energy, new Attribute[] { BrowsableAttribute.Yes }).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
                // Each category in PropertyOrder, not in the order the object itself gives.
                Assert.Equal(new[] { "AirDensityCorrection", "ExportPowerHistory", "IECCompliance", "ExportRotor", "TurbineAssessment", "VerticalProfiles",
                    "DensityCorrectionMethod", "EnergyInterpolation", "EnergyWakeModel", "HeightsReferenceProductions", "UseRews" }, names);
            }
        }

        [Fact]
        public void ReadOnlySetForOnePropertyLeavesTheOtherPropertiesEditable()
        {
            using (var sample = new SampleProject().Open())
            {
                EnergyProperties energy = sample.Project.EnergyProperties;
                try
                {
                    // Reset in finally, since the flag would otherwise last into later tests.
                    energy.SetPropertyReadOnly("EnergyWakeModel", true);
                    Assert.True(TypeDescriptor.GetProperties(energy)["EnergyWakeModel"].IsReadOnly);
                    // A property of a different module keeps its editable state.
                    Assert.False(TypeDescriptor.GetProperties(sample.Project.DTMProperties)["Roughness"].IsReadOnly);
                }
                finally
                {
                    energy.SetPropertyReadOnly("EnergyWakeModel", false);
                }
            }
        }

        private class Mast : GlobalizedObject
        {
            /// <summary>
            /// The display name and description are looked up by key in the test assembly's own
            /// text table, and the category comes from the attribute.
            /// </summary>
            [Category("Position"), GlobalizedProperty(Name = "MastHeight", Description = "MastHeightDesc", Table = "SystemFrameworks.Tests.GlobalizedTexts")]
            public int Height { get; set; }
        }

        [Fact]
        public void PropertyNamedByAttributeIsShownInItsOwnCategory()
        {
            // The environment must be running before the texts can be looked up.
            SampleProject.StartEnvironment();
            PropertyDescriptor height = new Mast().GetProperties()["Height"];
            // The description is the text stored under MastHeightDesc.
            Assert.Equal("Height of the mast top above ground", height.Description);
            Assert.Equal("Position", height.Category);
        }
    }
}
