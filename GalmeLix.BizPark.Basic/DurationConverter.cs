using System;
using System.ComponentModel;
using System.Globalization;
namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// DurationConverter 类型转换对象。
	/// </summary>
	public class DurationConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// 构造函数。
		/// </summary>
		public DurationConverter()
		{
		}
		/// <summary>
		/// 是否可以转换sourceType类型对象。
		/// </summary>
		/// <param name="context">提供格式上下文。</param>
		/// <param name="sourceType">源类型。</param>
		/// <returns>能否转换。</returns>
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			// Returns false for every source type, so a property grid treats the value as
			// read-only text and never parses an edited string back.
			return false;
		}

		/// <summary>
		/// 能否转换到目标类型。
		/// </summary>
		/// <param name="context">提供格式上下文。</param>
		/// <param name="destinationType">目标类型。</param>
		/// <returns>能否转换成功。</returns>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			// Claims conversion to WFTimeDuration itself; every other target, including string,
			// falls through to the expandable-object base.
			if(destinationType == typeof(WFTimeDuration))
				return true;
			else
				return base.CanConvertTo(context,destinationType);
		}
		/// <summary>
		/// 将源type Convert到目标type。
		/// </summary>
		/// <param name="context">提供格式上下文。</param>
		/// <param name="culture">区域语言。</param>
		/// <param name="value">对象。</param>
		/// <param name="destinationType">目标type。</param>
		/// <returns>目标Object。</returns>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string) && value is WFTimeDuration)
			{
				WFTimeDuration td = (WFTimeDuration) value;
				// Length then Unit with a trailing bar, e.g. Length 5 and Unit Day give "5Day|";
				// nothing in this class parses that form back.
				return td.Length.ToString() + td.Unit.ToString() +"|";
			}

			return base.ConvertTo(context,culture,value,destinationType);
		}
		/// <summary>
		/// 将源type Convert到目标type。
		/// </summary>
		/// <param name="context">提供格式上下文。</param>
		/// <param name="culture">区域语言。</param>
		/// <param name="value">对象。</param>
		/// <returns>目标Object。</returns>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Delegates only; with CanConvertFrom always false, callers that check it first never
			// reach here.
			return base.ConvertFrom(context,culture,value);
		}
	}
}
