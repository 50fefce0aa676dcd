/*
 * Registers how the workflow system's object types map to database tables, and leaves all of the
 * results in the shared TableCache singleton. BuildTableMap handles one type at a time. It creates
 * a Table from the type and a table name, adds one Column object per mapped property, and sets
 * only the attributes that differ from the Column defaults. It then passes the finished Table to
 * TableCache.Instance.AddTable. Nothing is returned. Calling the method a second time hands the
 * cache a second set of Table objects for the same types.
 */
using System;
using System.Text;
using System.Data;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// A holder for the single static mapping routine. It keeps no fields of its own, so every
    /// mapping it builds lives only in TableCache.Instance.
    /// </summary>
    public class TableManagement
    {

        /// <summary>
        /// 建立默认的数据对象与数据库对照关系
        /// </summary>
        public static void BuildTableMap()
        {
            // These two locals are reused for every table and column below. Each column starts
            // with "new Column()", so ColLength, ColType or IsKey set on the previous column never
            // carries over. Once a Table has been passed to AddTable, t is pointed at the next
            // one.
            Table t = null;
            Column c = null;
            #region System Table
            //WFDepartment
            t = new Table(typeof(WFDepartment), "WFDepartment");
            // This is the key pattern shared by every table except WFVariables and WFTrustClient:
            // the property ID is stored in column ID and flagged with IsKey. Both of those
            // exceptions pick a different key column.
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            // A column with only Property set takes every other setting from the Column defaults.
            // Most columns in this method give overrides only for length, type, column name or
            // relation.
            c.Property = "UniCode";
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayName";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Caption";
            // Caption 50, Remark 100 and Seability 200 recur with the same lengths in
            // WFDepartment, WFRole, WFDuty, WFGroup and WFUser. Each is a separate literal, so
            // changing one table's length leaves the others unchanged.
            c.ColLength = 50;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Remark";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Seability";
            c.ColLength = 200;
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayOrder";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            // The table goes to the cache only after all of its columns have been added. The next
            // block then reassigns t.
            TableCache.Instance.AddTable(t);

            //WFDepartDutyRelation
            t = new Table(typeof(WFDepartDutyRelation), "WFDepartDutyRelation");
            // The columns WFDepartment and WFDuty carry the same names as types mapped in this
            // method. Unlike the relation columns in WFEvent, they set no RelType or RelProperty.
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFDepartment";
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFDuty";
            t.AddColumn(c);
            c = new Column();
            // The property name is read from StringDecryptor at run time rather than written
            // inline. The same id, 1769256479, recurs in several tables below, so all of those
            // columns share one property name.
            c.Property = StringDecryptor.DecryptString(1769256479);
            t.AddColumn(c);
            c = new Column();
            c.Property = "UniCode";
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayOrder";
            c.ColType = DBType.Int;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFROle
            t = new Table(typeof(WFRole), "WFRole");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "UniCode";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Caption";
            c.ColLength = 50;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Remark";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Seability";
            c.ColLength = 200;
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayOrder";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFRoleRelation
            t = new Table(typeof(WFRoleRelation), "WFRoleRelation");
            // Three columns: the key, WFRole, and the property shared through the same id used in
            // WFDepartDutyRelation. WFGroupRelation below has the same shape, with WFGroup in
            // place of WFRole.
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFRole";
            t.AddColumn(c);
            c = new Column();
            c.Property = StringDecryptor.DecryptString(1769256479);
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFDuty
            t = new Table(typeof(WFDuty), "WFDuty");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "UniCode";
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayName";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Caption";
            c.ColLength = 50;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Remark";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Seability";
            c.ColLength = 200;
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayOrder";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);


            //WFGroup
            t = new Table(typeof(WFGroup), "WFGroup");
            // The column list and settings are the same as WFDuty's. WFRole has the same list but
            // without DisplayName.
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "UniCode";
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayName";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Caption";
            c.ColLength = 50;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Remark";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Seability";
            c.ColLength = 200;
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayOrder";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);



            //WFGroupRelation
            t = new Table(typeof(WFGroupRelation), "WFGroupRelation");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFGroup";
            t.AddColumn(c);
            c = new Column();
            c.Property = StringDecryptor.DecryptString(1769256479);
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFUser
            t = new Table(typeof(WFUser), "WFUser");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "UniCode";
            t.AddColumn(c);
            c = new Column();
            // This property name also comes from StringDecryptor at run time. Changing the id
            // changes which property this column binds to.
            c.Property = StringDecryptor.DecryptString(1769255807);
            t.AddColumn(c);
            c = new Column();
            // Password is given a length of 500, well above the 50 to 200 used for the text
            // columns around it.
            c.Property = "Password";
            c.ColLength = 500;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Caption";
            c.ColLength = 50;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Remark";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Seability";
            c.ColLength = 200;
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayOrder";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFProxy
            t = new Table(typeof(WFProxy), "WFProxy");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            // WFUserIDO and WFUserIDP are mapped with no overrides. So are StartDate and EndDate,
            // which leave their type at the default; by contrast, EvaluateTime in WFTaskPlan is
            // set to Datetime explicitly.
            c.Property = "WFUserIDO";
            t.AddColumn(c);
            c = new Column();
            c.Property = "StartDate";
            t.AddColumn(c);
            c = new Column();
            c.Property = "EndDate";
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFUserIDP";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Disabled";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            c.Property = "AllowAudit";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            // An Int column paired with a RelType and no RelProperty. The state, status and
            // priority columns of WFActivityInstance, WFEvent, WFProcessDefinition,
            // WFProcessInstance, WFStateTrack, WFTask and WFTaskAssigner use the same pairing.
            // Relation columns to mapped entity types add RelProperty "ID" instead.
            c.Property = "Status";
            c.ColType = DBType.Int;
            c.RelType = typeof(ProxyState);
            t.AddColumn(c);
            c = new Column();
            c.Property = "Remark";
            // Remark here allows 2000 characters. The directory tables use 100, and WFEvent and
            // WFEventTrack use 1000.
            c.ColLength = 2000;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFProxyProcRelation
            t = new Table(typeof(WFProxyProcRelation), "WFProxyProcRelation");
            // Links a proxy to a process definition through two plain columns named after those
            // types. Neither sets RelType.
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFProxy";
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFProcessDefinition";
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFActivityInstance
            t = new Table(typeof(WFActivityInstance), "WFActivityInstance");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "UniCode";
            // In this table UniCode and DisplayName are capped at 100. The directory tables above
            // leave both at the default length.
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayName";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            // The property BehaviorName is stored in a column named ActBehavior. WFTaskPlan maps a
            // property of the same name as an Int but sets no ColName.
            c.Property = "BehaviorName";
            c.ColName = "ActBehavior";
            c.ColType = DBType.Int;
            t.AddColumn(c);
            c = new Column();
            // RunningState here is an Int with no RelType. Every other RunningState column in this
            // method also sets RelType to RunningStates.
            c.Property = "RunningState";
            c.ColType = DBType.Int;
            t.AddColumn(c);
            c = new Column();
            c.Property = "State";
            c.ColType = DBType.Int;
            c.RelType = typeof(ActivityStates);
            t.AddColumn(c);
            c = new Column();
            c.Property = "Activity";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Handler";
            c.ColLength = 20;
            t.AddColumn(c);
            c = new Column();
            // The property Attribute is stored in column WFAttributes and relates to the ID of
            // WFAttributes. That type's mapping is registered right after this table, so it is not
            // yet in the cache when this table is added. ProcAttribute in WFProcessInstance uses
            // the same column name and relation.
            c.Property = "Attribute";
            c.ColName = "WFAttributes";
            c.RelType = typeof(WFAttributes);
            c.RelProperty = "ID";
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFAttributes
            t = new Table(typeof(WFAttributes), "WFAttribute");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "ElementAtt";
            // This is a binary column. Worker in WFEvent and Graphic in WFGraphic are the only
            // other columns mapped as ByteArray.
            c.ColType = DBType.ByteArray;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFEvent
            t = new Table(typeof(WFEvent), "WFEvent");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Activity";
            t.AddColumn(c);
            c = new Column();
            c.Property = "EntityInstance";
            // The three relation columns in this table point at the IDs of WFActivityInstance,
            // WFStateTrack and WFTask, and none of them sets ColName. WFStateTrack and WFTask are
            // registered later in this method.
            c.RelType = typeof(WFActivityInstance);
            c.RelProperty = "ID";
            t.AddColumn(c);
            c = new Column();
            c.Property = "CurrentStateInstance";
            c.RelType = typeof(WFStateTrack);
            c.RelProperty = "ID";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Task";
            c.RelType = typeof(WFTask);
            c.RelProperty = "ID";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Status";
            c.ColType = DBType.Int;
            c.RelType = typeof(EventStates);
            t.AddColumn(c);
            // Status, RunningState and EventType each pair an Int column with a distinct RelType:
            // EventStates, RunningStates and EventTypes.
            c = new Column();
            c.Property = "RunningState";
            c.ColType = DBType.Int;
            c.RelType = typeof(RunningStates);
            t.AddColumn(c);
            c = new Column();
            c.Property = "EventType";
            c.ColType = DBType.Int;
            c.RelType = typeof(EventTypes);
            t.AddColumn(c);
            c = new Column();
            c.Property = "Worker";
            c.ColType = DBType.ByteArray;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Completed";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            c.Property = "IsActive";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Remark";
            // Remark in WFEvent allows 1000 characters. WFEventTrack below uses the same length.
            c.ColLength = 1000;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFEventTrack
            t = new Table(typeof(WFEventTrack), "WFEventTrack");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            // ElementIns, Handler and Event are mapped with no overrides. TimeTag is the only
            // column in this table given an explicit type.
            c.Property = "ElementIns";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Handler";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Event";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Remark";
            c.ColLength = 1000;
            t.AddColumn(c);
            c = new Column();
            c.Property = "TimeTag";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFGraphic
            t = new Table(typeof(WFGraphic), "WFGraphic");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            // Apart from the key, the table's only column is Graphic, a ByteArray.
            c.Property = "Graphic";
            c.ColType = DBType.ByteArray;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFProcessDefinition
            t = new Table(typeof(WFProcessDefinition), "WFProcessDefinition");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            // This table maps both Code and UniCode as separate columns with default settings.
            c.Property = "Code";
            t.AddColumn(c);
            c = new Column();
            c.Property = "UniCode";
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayName";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Process";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Type";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Customtype";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Developtype";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Handler";
            t.AddColumn(c);
            c = new Column();
            // Status uses DefinitionStates, while DisplayOrder here is a plain Int with no
            // RelType.
            c.Property = "Status";
            c.ColType = DBType.Int;
            c.RelType = typeof(DefinitionStates);
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayOrder";
            c.ColType = DBType.Int;
            t.AddColumn(c);
            c = new Column();
            // Path allows 1000 characters. Main is stored as a Bool.
            c.Property = "Path";
            c.ColLength = 1000;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Main";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFProcessInstance
            t = new Table(typeof(WFProcessInstance), "WFProcessInstance");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "UniCode";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayName";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            // The id used here is the one shared by the relation tables, WFTask and
            // WFTaskAssigner, so the same property name appears in all of them.
            c.Property = StringDecryptor.DecryptString(1769256479);
            t.AddColumn(c);
            c = new Column();
            // This property name comes from StringDecryptor. The same id, 1769254924, is used
            // again in WFTaskAssigner.
            c.Property = StringDecryptor.DecryptString(1769254924);
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFDepartment";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Handler";
            t.AddColumn(c);
            c = new Column();
            // The property Definition is stored in a column named ProcessDefinition and relates to
            // the ID of WFProcessDefinition. That mapping was registered earlier in this method.
            c.Property = "Definition";
            c.ColName = "ProcessDefinition";
            c.RelType = typeof(WFProcessDefinition);
            c.RelProperty = "ID";
            t.AddColumn(c);
            c = new Column();
            // These two property names are resolved from StringDecryptor at run time. The second
            // one is capped at 100 characters.
            c.Property = StringDecryptor.DecryptString(1769254971);
            t.AddColumn(c);
            c = new Column();
            c.Property = StringDecryptor.DecryptString(1769254983);
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            // ProcAttribute uses the same column name, WFAttributes, and the same relation target
            // as Attribute in WFActivityInstance.
            c.Property = "ProcAttribute";
            c.ColName = "WFAttributes";
            c.RelType = typeof(WFAttributes);
            c.RelProperty = "ID";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Status";
            c.ColType = DBType.Int;
            c.RelType = typeof(ProcessStates);
            t.AddColumn(c);
            c = new Column();
            c.Property = "RunningState";
            c.ColType = DBType.Int;
            c.RelType = typeof(RunningStates);
            t.AddColumn(c);
            c = new Column();
            c.Property = "Completed";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            c.Property = "IsActive";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFStateTrack
            t = new Table(typeof(WFStateTrack), "WFStateTrack");
            // WFTask and Activity are plain columns. The state columns below repeat the
            // ActivityStates and RunningStates pairings.
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFTask";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Activity";
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayName";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "State";
            c.ColType = DBType.Int;
            c.RelType = typeof(ActivityStates);
            t.AddColumn(c);
            c = new Column();
            c.Property = "RunningState";
            c.ColType = DBType.Int;
            c.RelType = typeof(RunningStates);
            t.AddColumn(c);
            c = new Column();
            c.Property = "Completed";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            // Hunger appears only here and in WFTask, and both map it as a Bool.
            c.Property = "Hunger";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            c.Property = "IsActive";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFTask
            t = new Table(typeof(WFTask), "WFTask");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "DisplayName";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            // AppName, Plugin and Method are each capped at 100 characters.
            c.Property = "AppName";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Plugin";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Method";
            c.ColLength = 100;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Handler";
            t.AddColumn(c);
            c = new Column();
            // WFTask has a column whose property is also named WFTask, mapped with no overrides.
            c.Property = "WFTask";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Activity";
            t.AddColumn(c);
            c = new Column();
            // The property CurrentStateInstance is stored in column WFStateTrack and relates to
            // WFStateTrack's ID. In WFEvent the same property name sets no ColName.
            c.Property = "CurrentStateInstance";
            c.ColName = "WFStateTrack";
            c.RelType = typeof(WFStateTrack);
            c.RelProperty = "ID";
            t.AddColumn(c);
            c = new Column();
            // These property names come from StringDecryptor. The id 1769258809 recurs in
            // WFTaskPlan.
            c.Property = StringDecryptor.DecryptString(1769258781);
            t.AddColumn(c);
            c = new Column();
            // MajorInstanceIDs is the longest text column in this table, at 2000 characters.
            c.Property = "MajorInstanceIDs";
            c.ColLength = 2000;
            t.AddColumn(c);
            c = new Column();
            c.Property = StringDecryptor.DecryptString(1769256479);
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFDepartment";
            t.AddColumn(c);
            c = new Column();
            c.Property = StringDecryptor.DecryptString(1769258809);
            t.AddColumn(c);
            c = new Column();
            c.Property = "SendDate";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Task";
            t.AddColumn(c);
            c = new Column();
            // Priority pairs an Int column with RelType Priorities. TaskCode below sets ColName
            // equal to its property name and has no RelType.
            c.Property = "Priority";
            c.RelType = typeof(Priorities);
            c.ColType = DBType.Int;
            t.AddColumn(c);
            c = new Column();
            c.Property = "TaskCode";
            c.ColName = "TaskCode";
            c.ColType = DBType.Int;
            t.AddColumn(c);
            c = new Column();
            // Status uses TaskStates and RunningState uses RunningStates, following the same
            // Int-plus-RelType pattern as the other workflow tables.
            c.Property = "Status";
            c.ColType = DBType.Int;
            c.RelType = typeof(TaskStates);
            t.AddColumn(c);
            c = new Column();
            c.Property = "RunningState";
            c.ColType = DBType.Int;
            c.RelType = typeof(RunningStates);
            t.AddColumn(c);
            c = new Column();
            c.Property = "Completed";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            c.Property = "Hunger";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            c.Property = "IsActive";
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFTaskAssigner
            t = new Table(typeof(WFTaskAssigner), "WFTaskAssigner");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            // The property Task is stored in column WFTask and relates to WFTask's ID. This is the
            // same relation WFEvent's Task column declares without a ColName.
            c.Property = "Task";
            c.ColName = "WFTask";
            c.RelType = typeof(WFTask);
            c.RelProperty = "ID";
            t.AddColumn(c);
            c = new Column();
            // Both ids here also appear in WFProcessInstance. Together with WFDepartment they
            // repeat that table's assignment-related columns.
            c.Property = StringDecryptor.DecryptString(1769256479);
            t.AddColumn(c);
            c = new Column();
            c.Property = StringDecryptor.DecryptString(1769254924);
            t.AddColumn(c);
            c = new Column();
            c.Property = "WFDepartment";
            t.AddColumn(c);
            c = new Column();
            c.Property = "RunningState";
            c.ColType = DBType.Int;
            c.RelType = typeof(RunningStates);
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFTaskPlan
            t = new Table(typeof(WFTaskPlan), "WFTaskPlan");
            c = new Column();
            c.Property = "ID";
            c.ColName = "ID";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "UniCode";
            // The property UniCode is stored in a column named Label. No other table in this
            // method renames UniCode.
            c.ColName = "Label";
            t.AddColumn(c);
            c = new Column();
            c.Property = "Content";
            t.AddColumn(c);
            c = new Column();
            c.Property = StringDecryptor.DecryptString(1769258809);
            t.AddColumn(c);
            c = new Column();
            // Four property names in this table are resolved from StringDecryptor. One is stored
            // as a Bool and two as Ints.
            c.Property = StringDecryptor.DecryptString(1769258967);
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            c = new Column();
            c.Property = "BehaviorName";
            c.ColType = DBType.Int;
            t.AddColumn(c);
            c = new Column();
            // The two decrypted names in this part of the table are stored as Int. The one just
            // above is stored as Bool.
            c.Property = StringDecryptor.DecryptString(1769258994);
            c.ColType = DBType.Int;
            t.AddColumn(c);
            c = new Column();
            // EvaluateTime is the only column in this method set explicitly to Datetime.
            c.Property = "EvaluateTime";
            c.ColType = DBType.Datetime;
            t.AddColumn(c);
            c = new Column();
            // EvaluateUser is stored as an Int and sets no RelType or RelProperty.
            c.Property = "EvaluateUser";
            c.ColType = DBType.Int;
            t.AddColumn(c);
            c = new Column();
            c.Property = StringDecryptor.DecryptString(1769256010);
            c.ColType = DBType.Int;
            t.AddColumn(c);
            c = new Column();
            // This is the only column in the method with IsField set to true. Its name,
            // isIsSubmit, is used exactly as written.
            c.Property = "isIsSubmit";
            c.IsField = true;
            c.ColType = DBType.Bool;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFVariables
            t = new Table(typeof(WFVariables), "WFVariable");
            // WFVariables has no ID column. Its key is the UniCode property, stored in column
            // ElementIns.
            c = new Column();
            c.Property = "UniCode";
            c.ColName = "ElementIns";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            // KeyAndValue sets ColName equal to its property name and allows 2000 characters.
            c.Property = "KeyAndValue";
            c.ColName = "KeyAndValue";
            c.ColLength = 2000;
            t.AddColumn(c);
            TableCache.Instance.AddTable(t);

            //WFTrustClient
            t = new Table(typeof(WFTrustClient), "WFTrustClient");
            // Ip is the key here and, unlike every other key column, sets no ColName.
            c = new Column();
            c.Property = "Ip";
            c.IsKey = true;
            t.AddColumn(c);
            c = new Column();
            c.Property = "RegedKey";
            t.AddColumn(c);
            // This is the last table registered. When the method returns, every type listed above
            // has a Table entry handed to TableCache.Instance.
            TableCache.Instance.AddTable(t);
            #endregion
        }
    }
}
