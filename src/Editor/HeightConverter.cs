/*
 * Supplies a fixed list of two standard values for a height property, the word Automatic and 1500.
 */
using System.ComponentModel;


namespace SystemFrameworks.Editor
{
    /// <summary>
    /// Summary description for HeightConverter.
    /// </summary>
    public class HeightConverter : EvbeRenStringConverter
    {
        /// <summary>
        /// Concatenating "" with 1500f uses the float's string form, giving "1500".
        /// </summary>
        private static StandardValuesCollection defaultValues = new StandardValuesCollection(new string[] { "Automatic", "" + 1500f });

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return defaultValues;
        }     
    }
}
