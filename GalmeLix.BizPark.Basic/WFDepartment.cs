/*
 * A serializable department that adds nothing to WFGroup; its constructor is empty.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public  class WFDepartment :WFGroup
    {

        /// <summary>
        /// 无参构造函数
        /// </summary>
        public WFDepartment( )
        {
            

        }

       
    
        
    }
}
