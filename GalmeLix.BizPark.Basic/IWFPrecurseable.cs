/*
 * Contract for an activity with predecessors: manage them by name, read them as an array, and hold
 * the WaitAllPrecursor and CancelLatecomer flags.
 */
namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 可以有前驱的表达/活动
	/// </summary>
	public interface IWFPrecurseable
	{
		#region 前驱操作

		void AddPrecurseActivity(IWFActivityDefinition activity);

		void RemoveAllPrecurseActivities();

		void RemovePrecurseActivity(string name);

		IWFActivityDefinition[] PrecurseActivities{get;}
		#endregion

		#region 活动属性
		bool WaitAllPrecursor{get;set;}

		bool CancelLatecomer{get;set;}
		#endregion
	}
}
