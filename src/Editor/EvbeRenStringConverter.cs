using System.ComponentModel;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// String converter whose subclasses offer standard values in a drop-down; any other text may
	/// still be typed.
	/// </summary>
	public class EvbeRenStringConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}
	}
}
