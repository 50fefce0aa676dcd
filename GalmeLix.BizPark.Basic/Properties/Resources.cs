/*
 * Exposes named strings from the embedded resource table through static properties. Each property
 * reads its value by name from one shared ResourceManager on every access.
 */
namespace GalmeLix.BizPark.Basic.Properties
{
	/// <summary>
	/// The strings of Resources.resx.
	/// </summary>
	internal class Resources
	{
		/// <summary>
		/// Created once for the type from this assembly. GetString without a culture argument looks
		/// strings up for the current UI culture.
		/// </summary>
		private static readonly System.Resources.ResourceManager resourceMan =
			new System.Resources.ResourceManager("GalmeLix.BizPark.Basic.Properties.Resources", typeof(Resources).Assembly);

		internal static string ColonString { get { return resourceMan.GetString("ColonString"); } }
		internal static string ZeroTimeEndString { get { return resourceMan.GetString("ZeroTimeEndString"); } }
		internal static string DefaultStartTime { get { return resourceMan.GetString("DefaultStartTime"); } }
		internal static string DefaultEndTime { get { return resourceMan.GetString("DefaultEndTime"); } }
		internal static string WeekDaysAttr { get { return resourceMan.GetString("WeekDaysAttr"); } }
		internal static string Comma { get { return resourceMan.GetString("Comma"); } }
		internal static string StringZero { get { return resourceMan.GetString("StringZero"); } }
		internal static string EnumValueFormat { get { return resourceMan.GetString("EnumValueFormat"); } }
	}
}
