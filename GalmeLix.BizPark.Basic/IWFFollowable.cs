/*
 * Contract for an activity that has successors: add one, remove one by name or remove all, and
 * read them back as an array.
 */
namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 可以有后续活动的活动
	/// </summary>
	public interface IWFFollowable
	{
		void AddFollowActivity(IWFActivityDefinition activity);
		void RemoveAllFollowActivities();
		void RemoveFollowActivity(string name);

		IWFActivityDefinition[] FollowActivities{get;}
	}
}
