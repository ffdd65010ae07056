using System;
using System.Globalization;

namespace EvbeRen.Complete.Common
{
    /// <summary>
    /// Conversions of the ';'-separated number lists that the properties hold, such as
    /// "0;30;60". An empty list gives null; an item that is not a number throws a FormatException
    /// whose message is shown to the user.
    /// </summary>
    public static class WsConvert
    {
        public static int[] ToIntArray(string list)
        {
            return ToArray<int>(list, (string item, out int number) => int.TryParse(item, NumberStyles.Integer, CultureInfo.CurrentCulture, out number),
                "is not a whole number. Give whole numbers separated by ';'.");
        }

        public static double[] ToDoubleArray(string list)
        {
            return ToArray<double>(list, (string item, out double number) => double.TryParse(item, NumberStyles.Float, CultureInfo.CurrentCulture, out number),
                "is not a number. Give numbers separated by ';'.");
        }

        private delegate bool Parser<T>(string item, out T number);

        private static T[] ToArray<T>(string list, Parser<T> parse, string notANumber)
        {
            if (list == null || list.Trim().Length == 0)
                return null;
            string[] items = list.Split(';');
            T[] numbers = new T[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                if (!parse(items[i].Trim(), out numbers[i]))
                    throw new FormatException("'" + items[i].Trim() + "' " + notANumber);
            }
            return numbers;
        }
    }

    public static class WsConstants
    {
        /// <summary> The platform the program runs on, as stored in the installation settings. </summary>
        public static string Platform
        {
            get { return Environment.Is64BitProcess ? "x64" : "x86"; }
        }
    }

    /// <summary>
    /// Names the resource keys of a property's display name (Name), description and the table
    /// they are read from, where they are not the property's own name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedPropertyAttribute : Attribute
    {
        public string Name { get; set; } = "";

        public string Description { get; set; } = "";

        public string Table { get; set; } = "";
    }
}
