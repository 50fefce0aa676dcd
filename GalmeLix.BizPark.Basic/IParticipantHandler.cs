using System.Collections.Generic;
using System.Collections;
namespace GalmeLix.BizPark.Basic {
    /// <summary>
    /// IParticipantHandler 接口说明
    /// </summary>
    internal interface IParticipantHandler
    {
        /// <summary>
        /// 根据参与者定义获取参与者集合
        /// </summary>
        /// <param name="ParticipantDefList">参与者定义列表</param>
        /// <returns>返回参与者集合</returns>
        IList<WFParticipants> GetParticipants(IList<WFParticipantDefinition> ParticipantDefList);
    }
}
