using System;

namespace GalmeLix.BizPark.Basic
{
	///<summary>
	///定义状态枚举
	///</summary>
	[Serializable]
	public enum DefinitionStates
	{
		/// <summary>
		/// 已发布
		/// </summary>
		Released,

		/// <summary>
		/// 未发布
		/// </summary>
		Unreleased,
		Active = Released, Enable = Released, Retrovert = Unreleased
	}
}
