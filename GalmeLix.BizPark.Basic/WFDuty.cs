/*
 * A serializable duty that adds nothing to WFGroup, with an empty constructor.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public  class WFDuty :WFGroup
    {

        /// <summary>
        /// 无参构造函数
        /// </summary>
        public WFDuty( )
        {
            

        }

        
    }
}
