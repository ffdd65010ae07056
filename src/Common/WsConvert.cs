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
            string[] items = Split(list);
            if (items == null)
                return null;
            int[] numbers = new int[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                if (!int.TryParse(items[i], NumberStyles.Integer, CultureInfo.CurrentCulture, out numbers[i]))
                    throw new FormatException("'" + items[i] + "' is not a whole number. Give whole numbers separated by ';'.");
            }
            return numbers;
        }

        public static double[] ToDoubleArray(string list)
        {
            string[] items = Split(list);
            if (items == null)
                return null;
            double[] numbers = new double[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                if (!double.TryParse(items[i], NumberStyles.Float, CultureInfo.CurrentCulture, out numbers[i]))
                    throw new FormatException("'" + items[i] + "' is not a number. Give numbers separated by ';'.");
            }
            return numbers;
        }

        private static string[] Split(string list)
        {
            if (list == null || list.Trim().Length == 0)
                return null;
            string[] items = list.Split(';');
            for (int i = 0; i < items.Length; i++)
                items[i] = items[i].Trim();
            return items;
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
