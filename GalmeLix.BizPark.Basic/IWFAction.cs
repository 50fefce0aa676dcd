namespace GalmeLix.BizPark.Basic
{
	///<summary>
	///活动动作接口
	///</summary>
	public interface IWFAction
	{
		/// <summary>
		/// Runs with the runtime context, which gives the process, activity, application and
		/// triggering event.
		/// </summary>
		void Execute(IWFContext Context);
	}
}
