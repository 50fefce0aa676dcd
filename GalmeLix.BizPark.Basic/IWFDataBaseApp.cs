using System;
using System.Data;
using System.Collections;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Summary description for IWFDataBaseApp.
	/// </summary>
	public interface IWFDataBaseApp
	{
		/// <summary>
		/// 建立数据表
		/// </summary>
		void CreateSchema(string administrator);
		/// <summary>
		/// Reverse of CreateSchema.
		/// </summary>
		void DropSchema();

		/// <summary>
		/// Query by type returns a DataSet; Load returns objects, optionally skipping related
		/// objects.
		/// </summary>
		DataSet Query(Type type);
		DataSet Query(object obj,params string[] parms);
		IList Load(object obj,string[] parms,bool ignoreRelation);
		IList Load(object obj,string parm,bool ignoreRelation);
		/// <summary>
		/// The int results are counts of affected rows as returned by the implementation.
		/// </summary>
		int Update(object obj);
		int Delete(object obj);
		int Delete(object obj,string[] parms);
		int Insert(object obj);
		/// <summary>
		/// Raw SQL entry points; the caller builds the SQL text.
		/// </summary>
		int ExecuteNonQuery(string sql);
		object ExecuteScalar(string sql);
		DataSet QueryDataSet(string sql);
		/// <summary>
		/// ToDataSet and FromDataSet convert between object lists and DataSets for a given type.
		/// </summary>
		DataSet ToDataSet(Type type,IList list);
		IList FromDataSet(Type type,DataSet ds,bool ignoreRelation);

		void WriteLog(string message);

		/// <summary>
		/// Resolves a property value string against the current event.
		/// </summary>
		object ParsePropertyValue(WFEvent Event,string Value);

		/// <summary>
		/// Global variables are stored and returned as strings.
		/// </summary>
		string GetGlobalVariable(string name);
		void SetGlobalVariable(string name,string value);

		#region 保存可信客户
		/// <summary>
		/// 保存指定ip为可信客户
		/// </summary>
		/// <param name="ip"></param>
		void AddTrustClient(string ip,string note);

		/// <summary>
		/// 移除可信客户
		/// </summary>
		/// <param name="ip"></param>
		void RemoveTrustClient(string ip);


		/// <summary>
		/// 加载可信客户
		/// </summary>
		/// <returns></returns>
		IList LoadTrustClient();
		#endregion


		#region 处理事件跟踪
		/// <summary>
		/// 添加事件跟踪信息
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="token"></param>
		/// <param name="ip"></param>
		/// <param name="Remark"></param>
		void AddEventTrack(string sender,string token, string ip,string Remark);
		#endregion
	}
}
