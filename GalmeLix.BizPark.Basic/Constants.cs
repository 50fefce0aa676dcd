using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 常量
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Version of the process definition format.
		/// </summary>
		public const string Version = "1.0.0.0";

		/// <summary>
		/// "Not finished" date; SQL DATETIME starts at 1753, so DateTime.MinValue would not fit.
		/// </summary>
		public static readonly DateTime NullDate = new DateTime(1900, 1, 1);
	}

	/// <summary>
	/// Names of the definition XML and of activity classes.
	/// </summary>
	public class ResourceStrings
	{
		public const string SupportedVersion = Constants.Version;
		/// <summary>
		/// A token such as Start or Task names the class WFStartActivityDefinition or WFTaskActivityDefinition.
		/// </summary>
		public const string ActivityTypePrefix = "GalmeLix.BizPark.Basic.WF";
		public const string ActivityTypeSuffix = "ActivityDefinition";
		public const string ActivityElement = "Activity";
		public const string NameAttribute = "Name";
		public const string ActionElement = "Action";
		public const string PathSeparator = "\\";
		public const string ActionCreateFailedPrefix = "Action ";
		public const string ActionCreateFailedSuffix = " cannot be created";
		public const string AssemblyNotLoaded = " is not loaded";
	}

	/// <summary>
	/// Element names of the process definition XML, read case-insensitively.
	/// </summary>
	public class WFXmlDefine
	{
		public const string XML_ACTIVITIES = "Activities";
		public const string XML_ACTIVITY = "Activity";
		public const string XML_ACTIONS = "Actions";
		public const string XML_ACTION = "Action";
		public const string XML_LOADACTIONS = "LoadActions";
		public const string XML_CANCELACTIONS = "CancelActions";
		public const string XML_EXITACTIONS = "ExitActions";
		public const string XML_SUSPENDACTIONS = "SuspendActions";
		public const string XML_RESUMEACTIONS = "ResumeActions";
		public const string XML_EXCEPTIONACTIONS = "ExceptionActions";
		public const string XML_ATTRIBUTES = "Attributes";
	}

	public class GlobalConsts
	{
		/// <summary>
		/// Token of the task activity.
		/// </summary>
		public const string UDA_TOKEN_FORESEE = "Task";
		public const string UDB_NODE_WFPARTICIPANTES = "Participants";
	}

	public class DefinitionStringsDefine
	{
		/// <summary>
		/// Process attribute that holds the last error message.
		/// </summary>
		public const string sEX_ERR_MSG = "ExceptionMessage";
	}

	public class ServicesStrings
	{
		public const string DelayForProcessPaused = "The process is {0}: the activity waits until it resumes";
		public const string DelayForPrecursor = "The activity waits for its preceding activities";
	}
}
