/*
 * Keeps a working-hours calendar (daily start and end times plus the set of working weekdays) and
 * a timeout length with a unit, and turns that length into an expected deadline. The deadline is
 * found either by adding calendar minutes or by walking forward through working hours only.
 * WFTimeDuration.GetExpectedTime converts the length to minutes through GetLengthInMins, using the
 * calendar's minutes per working day and its working-day count, then steps forward day by day from
 * the current time. WFOfficeTime writes its weekdays as a list next to the attributes handled by
 * XmlSerializeActor and reads them back the same way. WFOperator is a separate set of string,
 * integer, boolean, double and date comparisons, found by category and description through
 * reflection and invoked by name.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using Resx = GalmeLix.BizPark.Basic.Properties.Resources;
namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 此类用于控制超时计算时是否使用工作时间
	/// 多个节点的工作时间没有统一,处理时超时时间
	/// 不要累计,而是取参与累计的所有节点中的最	
	/// 小值.
	/// 一个流程中,不要同时配置成根据工作时间计算
	/// 超时和根据自然时间计算超时.
	/// </summary>
	[Serializable]
	public class WFOfficeTime : IXmlSerializable
	{
		/// <summary>
		/// 一周的天数
		/// </summary>
		private const int WEEKDAYS = 7;
		#region 属性定义
		/// <summary>
		/// The daily start time is kept as text; WFTimeDuration.GetExpectedTime parses it with
		/// Convert.ToDateTime, so it must stay parseable as a time.
		/// </summary>
		private string m_StartTime;
		private string m_EndTime;
		/// <summary>
		/// Keys are day numbers 0 to 6 and values are boxed bools that mark working days;
		/// WorkDaysOfWeek and XmlSerialize cast every value they read to bool.
		/// </summary>
		private Hashtable m_WeekDay=new Hashtable();

		/// <summary>
		/// 记录设定的有效的工作天数
		/// </summary>
		public Hashtable WeekDay
		{
			get{return m_WeekDay;}
		}
		/// <summary>
		/// 一天中,正班工作的开始时间
		/// </summary>
		public string StartTime
		{
			get{return m_StartTime;}
			set
			{
				m_StartTime=value; 
				// A value without the colon resource gets the time-end resource appended, so it is
				// completed to a full time text before it is parsed; a null value throws here on
				// Contains.
				if(!m_StartTime.Contains(Resx.ColonString)) m_StartTime+=Resx.ZeroTimeEndString;//添加冒号和时分秒
			}
		}
		/// <summary>
		/// 一天中,正班工作的结束时间
		/// </summary>
		public string EndTime
		{
			get{return m_EndTime;}
			set
			{
				m_EndTime=value;
				// Completed the same way as StartTime; an EndTime earlier than StartTime is read
				// by GetExpectedTime as a period that ends on the next day.
				if(!m_EndTime.Contains(Resx.ColonString)) m_EndTime+=Resx.ZeroTimeEndString;//添加冒号和时分秒
			}
		}
		/// <summary>
		/// 一周中,有效的工作天数
		/// </summary>
		public int WorkDaysOfWeek
		{
			get
			{
				// Counts the entries whose value is true, giving 7 after the default constructor;
				// the result feeds the Week unit in GetLengthInMins.
				int count=0;
				foreach(DictionaryEntry entry in m_WeekDay)
				{
					if((bool)entry.Value) ++count; //count需要手动的++
				}
				return count;
			}
		}
		#endregion

		/// <summary>
		/// 默认构造函数,一周所有天数均为工作日
		/// </summary>
		public WFOfficeTime()
		{
			// Every key 0 to 6 starts present and true, so lookups by day number find a value
			// before any deserialization.
			for(int i=0;i<WEEKDAYS;i++)
			{
				m_WeekDay[i]=true;
			}
			m_StartTime=Resx.DefaultStartTime;
			m_EndTime=Resx.DefaultEndTime;
		}
		
		public void XmlDeserialize(XmlNode node)
		{
			// Attributes are read first and the week-day attribute separately; if it is missing,
			// Attributes[...] returns null and .Value throws.
			XmlSerializeActor.XmlDeserializeAttr(this,node);	
			string weekDaysString=node.Attributes[Resx.WeekDaysAttr].Value;
			//设置所有属性为0,否则为1
			for(int i=0;i<WEEKDAYS;i++)
			{
				// All seven days are reset to false so that only the days named in the attribute
				// remain working days, not the defaults from the constructor.
				m_WeekDay[i]=false; 
			}
			//读取数据
			foreach(string day in weekDaysString.Split(','))
			{
			  // Each comma-separated item is parsed as a day number; an empty or non-numeric item,
			  // such as the single empty item from an empty attribute, makes int.Parse throw.
			  m_WeekDay[int.Parse(day)]=true;
			}
		}
		public void XmlSerialize(XmlTextWriter Writer)
		{
			XmlSerializeActor.XmlSerializeAttr(this,Writer);
			//一周有效的工作天数序列化为: 0,1,2,3,4,5,6
			string str=string.Empty;
			// Only true days are written, in ascending order 0 to 6; if none is true, the
			// attribute is written empty.
			for (int i = 0; i < WEEKDAYS; i++)
			{
				if((bool)m_WeekDay[i])
				{
					str+=(i.ToString()+Resx.Comma);
				}
			}
			str=str.TrimEnd(',');
			Writer.WriteAttributeString(Resx.WeekDaysAttr,str);
		}
	}
	/// <summary>
	/// 逻辑判断
	/// </summary>
	[Serializable]
	public class WFOperator
	{
		/// <summary>
		/// 默认构造函数
		/// </summary>
		public WFOperator()
		{
		}

		#region String
		#region Contains

		/// <summary>
		/// Every operator takes two strings and returns a bool, and each catches any exception and
		/// returns false, so null or unparsable operands yield false rather than an error.
		/// GetMethod matches on the Category and Description pair, so each pair must stay unique.
		/// </summary>
		[Category("String")]
		[Description("Contains")]
		public bool StrContains(string a, string b)
		{
			try
			{
				// A null a or b throws inside this call and ends up as false.
				return (a).Contains(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region StartsWith
		[Category("String")]
		[Description("StartsWith")]
		public bool StrStartsWith(string a, string b)
		{
			try
			{
				return (a).StartsWith(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region EndsWith
		[Category("String")]
		[Description("EndsWith")]
		public bool StrEndsWith(string a, string b)
		{
			try
			{
				return (a).EndsWith(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region Equals
		[Category("String")]
		[Description("=")]
		public bool StrEquals(string a, string b)
		{
			try
			{
				// String == compares by value and cannot throw, so two nulls count as equal.
				return (a == b);
			}
			catch
			{
				return false;
			}
		}
		[Category("String")]
		[Description("=(IgnoreCase)")]
		public bool StrEqualsIgnoreCase(string a, string b)
		{
			try
			{
				// The comparison ignores case under the current culture; string.Compare treats two
				// nulls as equal.
				return (string.Compare(a, b, true) == 0);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region NotEquals
		[Category("String")]
		[Description("!=")]
		public bool StrNotEquals(string a, string b)
		{
			try
			{
				// Like StrEquals, this cannot throw, so two nulls give false.
				return (a != b);
			}
			catch
			{
				return false;
			}
		}
		#endregion
		#endregion

		#region Integer
		#region LE
		[Category("Integer")]
		[Description("<=")]
		public bool IntLE(string a, string b)
		{
			try
			{
				// Both sides go through int.Parse, so text such as "3.5" or a number out of int
				// range lands in the catch and gives false.
				return int.Parse(a) <= int.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region GT
		[Category("Integer")]
		[Description(">")]
		public bool IntGT(string a, string b)
		{
			try
			{
				return int.Parse(a) > int.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region Equals
		[Category("Integer")]
		[Description("=")]
		public bool IntEquals(string a, string b)
		{
			try
			{
				return int.Parse(a) == int.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region GE
		[Category("Integer")]
		[Description(">=")]
		public bool IntGE(string a, string b)
		{
			try
			{
				return int.Parse(a) >= int.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region LT
		[Category("Integer")]
		[Description("<")]
		public bool IntLT(string a, string b)
		{
			try
			{
				return int.Parse(a) < int.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region NotEquals
		[Category("Integer")]
		[Description("!=")]
		public bool IntNotEquals(string a, string b)
		{
			try
			{
				// A parse failure also returns false here, so an unparsable operand makes both
				// IntEquals and IntNotEquals false.
				return int.Parse(a) != int.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion
		#endregion

		#region Boolean  //简单的逻辑运算
		#region Equals
		[Category("Boolean")]
		[Description("=")]
		public bool BoolEquals(string a, string b)
		{
			try
			{
				// bool.Parse accepts only "true" or "false" in any case, with surrounding
				// whitespace; anything else returns false.
				return bool.Parse(a) == bool.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion
		#endregion

		#region Double  //字符串的类型转换
		#region LE
		[Category("Double")]
		[Description("<=")]
		public bool DoubleLE(string a, string b)
		{
			try
			{
				// double.Parse uses the current culture, so the decimal separator of the running
				// thread decides whether "1.5" parses.
				return double.Parse(a) <= double.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion
	
		#region Equals
		[Category("Double")]
		[Description("=")]
		public bool DoubleEquals(string a, string b)
		{
			try
			{
				// Equality is exact on the parsed values, so "0.1" and "0.10" are equal because
				// they parse to the same double.
				return double.Parse(a) == double.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion
		
		#region GE
		[Category("Double")]
		[Description(">=")]
		public bool DoubleGE(string a, string b)
		{
			try
			{
				return double.Parse(a) >= double.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion
	
		#region GT
		[Category("Double")]
		[Description(">")]
		public bool DoubleGT(string a, string b)
		{
			try
			{
				return double.Parse(a) > double.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region LT
		[Category("Double")]
		[Description("<")]
		public bool DoubleLT(string a, string b)
		{
			try
			{
				return double.Parse(a) < double.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion
		
		#region NotEquals
		[Category("Double")]
		[Description("!=")]
		public bool DoubleNotEquals(string a, string b)
		{
			try
			{
				return double.Parse(a) != double.Parse(b);
			}
			catch
			{
				return false;
			}
		}
		#endregion
		#endregion

		#region DateTime  //时间类的逻辑运算
		#region After
		[Category("DateTime")]
		[Description("After")]
		public bool DateTimeAfter(string a, string b)
		{
			try
			{
				// Both operands are parsed under the current culture; a bare time such as "10:00"
				// is taken as that time today.
				DateTime dt1 = DateTime.Parse(a);
				DateTime dt2 = DateTime.Parse(b);
				// CompareTo looks only at ticks and not at Kind, so a UTC value and a local value
				// with the same clock reading compare equal.
				return dt1.CompareTo(dt2) > 0 ? true : false;
			}
			catch
			{
				return false;
			}
		}
		#endregion
		
		#region Before
		[Category("DateTime")]
		[Description("Before")]
		public bool DateTimeBefore(string a, string b)
		{
			try
			{
				DateTime dt1 = DateTime.Parse(a);
				DateTime dt2 = DateTime.Parse(b);
				return dt1.CompareTo(dt2) < 0 ? true : false;
			}
			catch
			{
				return false;
			}
		}
		#endregion
		
		#region Equals
		[Category("DateTime")]
		[Description("=")]
		public bool DateTimeEquals(string a, string b)
		{
			try
			{
				DateTime dt1 = DateTime.Parse(a);
				DateTime dt2 = DateTime.Parse(b);
				return dt1.CompareTo(dt2) == 0 ? true : false;
			}
			catch
			{
				return false;
			}
		}
		#endregion
		
		#region NotEquals
		[Category("DateTime")]
		[Description("!=")]
		public bool DateTimeNotEquals(string a, string b)
		{
			try
			{
				DateTime dt1 = DateTime.Parse(a);
				DateTime dt2 = DateTime.Parse(b);
				// An unparsable operand makes this false as well, not true.
				return dt1.CompareTo(dt2) == 0 ? false : true;
			}
			catch
			{
				return false;
			}
		}
		#endregion
		#endregion

		#region Utilities
		/// <summary>
		/// 获取所有操作的分类
		/// </summary>
		/// <returns></returns>
		public static string[] GetCategories()
		{
			// Collects distinct Category values from the public methods of WFOperator in the order
			// reflection returns them, which callers should not rely on; methods without a
			// Category attribute, including those inherited from object, add nothing.
			ArrayList strList = new ArrayList();
			MethodInfo[] mis = typeof(WFOperator).GetMethods();
			string strCategory = null;
			foreach (MethodInfo mi in mis)
			{
				foreach (object o in mi.GetCustomAttributes(false))
				{					
					if (o is CategoryAttribute)
					{
						strCategory = ((CategoryAttribute)o).Category;
						// Duplicates are skipped, so each of the five categories used here appears
						// once.
						if (!strList.Contains(strCategory))
							strList.Add(strCategory);
					}
				}
			}
			string[] results = new string[strList.Count];
			strList.CopyTo(results, 0);
			return results;
		}

		/// <summary>
		/// 获取指定分类下所有操作的描述
		/// </summary>
		/// <param name="category"></param>
		/// <returns></returns>
		public static string[] GetDescriptions(string category)
		{
			ArrayList strList = new ArrayList();
			MethodInfo[] mis = typeof(WFOperator).GetMethods();
			foreach (MethodInfo mi in mis)
			{
				// For each method, the last Category and Description attributes found are the ones
				// kept.
				object[] attrs = mi.GetCustomAttributes(false);
				string strCategory = null;
				string strDescription = null;
				foreach (object o in attrs)
				{
					if (o is CategoryAttribute)
					{
						strCategory = ((CategoryAttribute)o).Category;
					}
					else if (o is DescriptionAttribute)
					{
						strDescription = ((DescriptionAttribute)o).Description;
					}
				}
				// The match ignores case, so "integer" returns the six integer operators'
				// descriptions; a null category matches every method without a Category attribute
				// and adds their null descriptions.
				if (string.Compare(category, strCategory, true) == 0)
					strList.Add(strDescription);
			}
			string[] results = new string[strList.Count];
			strList.CopyTo(results, 0);
			return results;
		}

		/// <summary>
		/// 根据分类和操作符获取方法名
		/// </summary>
		/// <param name="type"></param>
		/// <param name="operate"></param>
		/// <returns></returns>
		public MethodInfo GetMethod(string type, string operate)
		{
			// Returns the first method whose category and description both match ignoring case,
			// e.g. ("Double", "<=") finds DoubleLE; "=" and "=(IgnoreCase)" are distinct
			// descriptions, so both string equality operators stay reachable.
			MethodInfo method = null;
			MethodInfo[] mis = typeof(WFOperator).GetMethods();
			foreach (MethodInfo mi in mis)
			{
				object[] attrs = mi.GetCustomAttributes(false);
				string strCategory = null;
				string strDescription = null;
				foreach (object o in attrs)
				{
					if (o is CategoryAttribute)
					{
						strCategory = ((CategoryAttribute)o).Category;
					}
					else if (o is DescriptionAttribute)
					{
						strDescription = ((DescriptionAttribute)o).Description;
					}
				}
				//found
				if (string.Compare(type, strCategory, true) == 0 && string.Compare(operate, strDescription, true) == 0)
				{
					method = mi;
					break;
				}
			}
			// The assert fires only in debug builds; otherwise an unknown pair returns null.
			Debug.Assert(null != method);
			return method;
		}


		public bool PerformMethod(string type, string operate, string value1, string value2)
		{
			try
			{
				// A null method from GetMethod throws on Invoke and is caught, so an unknown type
				// or operator gives false.
				MethodInfo method = GetMethod(type, operate);
				// The two strings are passed positionally, and the boxed bool result is unboxed.
				return (bool)method.Invoke(this, new object[] { value1, value2 });
			}
			catch
			{
				return false;
			}
		}

		#endregion
	}
	/// <summary>
	/// Holds a timeout length as text, with a unit and an office-time flag. Neither GetExpectedTime
	/// overload reads the flag, so the caller chooses the overload; the text is parsed only when a
	/// deadline is computed.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(DurationConverter))]
	public class WFTimeDuration : IXmlSerializable
	{
		private bool m_OfficeTime;
		private string m_Length;
		private TimeUnit m_Unit;
		public WFTimeDuration()
		{
			m_Unit = TimeUnit.Day;
			m_OfficeTime = false;
			// The default is zero days, which GetLengthInMins turns into zero minutes.
			m_Length = Resx.StringZero;
		}
		public WFTimeDuration(string length, TimeUnit Unit, bool officeTime)
		{
			this.m_Length = length;
			this.m_Unit = Unit;
			this.m_OfficeTime = officeTime;
		}

		public void XmlDeserialize(XmlNode node)
		{
			XmlSerializeActor.XmlDeserializeAttr(this, node);
		}

		public void XmlSerialize(XmlTextWriter Writer)
		{
			XmlSerializeActor.XmlSerializeAttr(this, Writer);
		}
		/// <summary>
		/// 不区分工作时间和自然时间的超时计算.
		/// </summary>
		/// <returns></returns>
		public DateTime GetExpectedTime()
		{
			DateTime time = DateTime.Now;
			// In natural time a day is 1440 minutes and a week is seven such days, so 2 Week adds
			// 2 * 7 * 1440 = 20160 minutes to now.
			double lengthinmins = 24.0 * 60;
			double timeToadd = GetLengthInMins(7, lengthinmins);
			time = time.AddMinutes(timeToadd);
			return time;
		}

		/// <summary>
		/// 根据工作时间计算超时时间
		/// </summary>
		/// <param name="officeTime"></param>
		/// <returns></returns>
		public DateTime GetExpectedTime(WFOfficeTime officeTime)
		{
			Hashtable weekDay = officeTime.WeekDay;
			// Both times are parsed as times on today's date; the weekday check below uses the
			// date of startTime as it moves forward.
			DateTime startTime = Convert.ToDateTime(officeTime.StartTime);
			DateTime endTime = Convert.ToDateTime(officeTime.EndTime);
			// An end before the start means the period crosses midnight, so 22:00 to 06:00 becomes
			// 480 minutes.
			if (endTime < startTime)
				endTime = endTime.AddDays(1);
			double lengthinmins = (endTime - startTime).TotalMinutes;

			DateTime time = DateTime.Now;

			// With 09:00 to 18:00 a day is 540 minutes, so 1 Day needs 540 working minutes and 1
			// Week with five working days needs 2700; a length that fails to parse gives 0, the
			// loop is skipped and now is returned.
			double timeToAdd = GetLengthInMins(officeTime.WorkDaysOfWeek, lengthinmins);
			while (timeToAdd > 0)
			{
				// The day number of the current period's date is looked up in WeekDay; a day
				// marked false skips the whole period.
				if ((bool)weekDay[int.Parse(startTime.DayOfWeek.ToString(Resx.EnumValueFormat))])//有效天数
				{
					// Before the period starts, time jumps to its start and no minutes are
					// consumed.
					if (time < startTime)
					{
						TimeSpan ts = startTime - time;
						time = time.Add(ts);
					}
					else if (time.Equals(startTime) || time < endTime)
					{
						// Inside the period, minutes up to its end are consumed; at 10:00 with 540
						// minutes needed, 480 are used, 60 remain and time reaches 18:00.
						TimeSpan ts = endTime - time;
						if (timeToAdd > ts.TotalMinutes)
						{
							timeToAdd -= ts.TotalMinutes;
							time = time.Add(ts);
						}
						else
						{
							time = time.AddMinutes(timeToAdd);
							timeToAdd = 0;
						}
					}
					else if (time >= endTime)
					{
						// At or past the end, the period moves one day forward and time starts
						// there; continuing the example, 09:00 next day plus the remaining 60
						// minutes gives 10:00.
						endTime = endTime.AddDays(1);
						startTime = startTime.AddDays(1);
						time = startTime;
					}
				}
				else
				{
					// On a non-working day both bounds advance together, so the period keeps its
					// length.
					startTime = startTime.AddDays(1);
					endTime = endTime.AddDays(1);
					time = startTime;
				}
			}
			return time;
		}

		/// <summary>
		/// 返回分钟单位
		/// </summary>
		/// <param name="workDays">根据工作时间进行超时计算时,代表工作日的天数</param>
		/// <param name="minutesPerDay">根据工作时间进行超时计算时,每天的工作时间</param>
		/// <returns></returns>
		private double GetLengthInMins(int workDays, double minutesPerDay)
		{
			double result = 0.0;
			try
			{
				// The length text is parsed on each call, so "1.5" Hour gives 90 minutes and 30
				// Second gives 0.5; a parse failure falls into the empty catch and returns 0.
				double length = double.Parse(this.m_Length);
				switch (m_Unit)
				{
					case TimeUnit.Second:
						result = length / 60;
						break;
					case TimeUnit.Millisecond:
						result = length / 60000;
						break;
					case TimeUnit.Minute:
						result = length;
						break;
					case TimeUnit.Hour:
						result = length * 60;
						break;
					case TimeUnit.Day:
						// Day and Week use the caller's day length, so with office time a Day is
						// one working period rather than 24 hours.
						result = length * minutesPerDay;
						break;
					case TimeUnit.Week:
						result = length * workDays * minutesPerDay;
						break;
					// Any unit not listed gives 0 minutes.
					default:
						break;
				}
			}
			catch
			{

			}
			return result;
		}


		#region 属性
		[Category("基本")]
		[System.ComponentModel.Description("true:使用设定的工作时间来计算超时时间,false,则使用自然时间计算超时时间")]
		[DisplayName("工作时间")]
		[Browsable(true)]
		public bool OfficeTime
		{
			get
			{
				return this.m_OfficeTime;
			}
			set
			{
				this.m_OfficeTime = value;
			}
		}

		[System.ComponentModel.Description("设置活动的超时时间长度,支持变量")]
		[Category("基本")]
		[Browsable(true)]
		[DisplayName("时间长度")]
		public string Length
		{
			get
			{
				return m_Length;
			}
			set
			{
				this.m_Length = value;
			}
		}

		[System.ComponentModel.Description("时间长度单位")]
		[Browsable(true)]
		[Category("基本")]
		[DisplayName("单位")]
		public TimeUnit Unit
		{
			get
			{
				return m_Unit;
			}
			set
			{
				this.m_Unit = value;
			}
		}
		#endregion


	}
}
