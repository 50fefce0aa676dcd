/*
 * Declares the members a disposable database session must offer: open and close, create and drop
 * tables, insert, update and delete objects, run raw SQL, manage transactions, load or query by
 * type or Expression, and convert between DataSet and IList.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OracleClient;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Extending IDisposable lets callers hold a session in a using block.
	/// </summary>
	public interface ISession : IDisposable 
	{
		void Open();
		void Close();
		void CreateTable();
		void DropTable();
		int Update(Object obj);
		int Insert(Object obj);
		int Delete(Object obj);
		int Delete(Object obj, String[] parms);
		int Delete(Type type, Expression expression);
		int ExecuteNonQuery(String sql);
		DataSet QueryDataSet(String sql);
		Object ExecuteScalar(String sql);
		void BeginTran();
		void CommitTran();
		void RollbackTran();
		/// <summary>
		/// The String overload returns a single Object; the other overloads return an IList.
		/// </summary>
		Object Load(Type type, String value, bool ignoreRelation);
		IList Load(Object obj, String[] parms, bool ignoreRelation);
		IList Load(Type type, bool ignoreRelation);
		IList Load(Type type, Expression expression, bool ignoreRelation);
		IList Load(Type type, Expression expression);
		DataSet Query(Object obj, String[] parms);
		DataSet Query(Type type);
		DataSet Query(Type type, Expression expression);
		IList FromDataSet(Type type, DataSet ds, bool ignoreRelation);
		DataSet ToDataSet(Type type, IList list);
		bool Actived { get; }
        ScriptBuilder SqlBuilder { get; }
	}
}
