namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 操作者 角色
    /// </summary>
    public enum ParticipantType
    {
        /// <summary>
        /// Department :部门
        /// </summary>
        Department = 0,
        /// <summary>
        /// Duty :职别
        /// </summary>
        Duty = 1,
        /// <summary>
        /// User :人员
        /// </summary>
        User = 2,
        /// <summary>
        /// Group :参与集团
        /// </summary>
        Group = 3,
        /// <summary>
        /// Role :参与角色
        /// </summary>
        Role = 4,
        /// <summary>
        /// Initiator :流程发起人
        /// </summary>
        Initiator = 5,
        /// <summary>
        /// Variable :从流程变量获得
        /// </summary>
        Variable = 6,
        /// <summary>
        /// DepartForInitiator :流程发起人所在部门
        /// </summary>
        DepartForInitiator = 7,
        /// <summary>
        /// SuperiorDepartForInitiator :流程发起人的父部门
        /// </summary>
        SuperiorDepartForInitiator = 8,
        /// <summary>
        /// SubDepartForInitiator :流程发起人的子孙部门
        /// </summary>
        SubDepartForInitiator = 9,
        /// <summary>
        /// InitRelateUser :流程发起人的直接领导
        /// </summary>
        InitRelateUser = 10,
        /// <summary>
        /// UserOfActivity: 经过指定活动的用户
        /// </summary>
        UserOfActivity = 11,
        /// <summary>
        /// DepartOfActivity: 经过指定活动的用户所在的部门
        /// </summary>
        DepartOfActivity = 12,
        /// <summary>
        /// RelateUserOfActivity：经过指定活动的用户的上级
        /// </summary>
        RelateUserOfActivity=13,
        /// <summary>
        /// 经过指定活动的用户所在的部门的 父部门
        /// </summary>
        SuperDepartOfActivity=14,
        /// <summary>
        /// 经过指定活动的用户所在的部门的 子部门
        /// </summary>
        SubDepartOfActivity=15
    }
}
