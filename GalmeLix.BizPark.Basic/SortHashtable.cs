using System;
using System.Collections;
using System.Runtime.Serialization;

namespace GalmeLix.BizPark.Basic
{

	/// <summary>
	/// 排序后的哈希表
	/// </summary>
	[Serializable]
	public class SortHashtable : Hashtable
	{
		/// <summary>
		/// Insertion order of keys; Keys returns this list, so base storage and this list must
		/// change together.
		/// </summary>
		System.Collections.ArrayList indexArr = new System.Collections.ArrayList();

		/// <summary>
		/// 默认构造函数
		/// </summary>
		public SortHashtable()
		{

		}
		/// <summary>
		/// 用序列化信息及上下文初始化哈希表
		/// </summary>
		/// <param name="info">序列化信息</param>
		/// <param name="context">序列化上下文</param>
		protected SortHashtable(SerializationInfo info,StreamingContext context):base(info,context)
		{
			// Restores the order list saved by GetObjectData under the same name.
			this.indexArr = info.GetValue("indexArr",typeof(System.Collections.ArrayList)) as System.Collections.ArrayList;
		}

		/// <summary>
		/// 设置序列化信息
		/// </summary>
		/// <param name="info">序列化信息</param>
		/// <param name="context">序列化上下文</param>
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			base.GetObjectData(info,context);
			info.AddValue("indexArr", this.indexArr);
		}

		/// <summary>
		/// 获取或设置按键顺序排序的值
		/// </summary>
		public override object this[object key]
		{
			get
			{
				return base[key];
			}
			set
			{
				base[key] = value;
				// Contains is a linear scan, so each set costs O(n) in the number of keys.
				if(!this.indexArr.Contains(key))
				{
					this.indexArr.Add(key);
				}
			}
		}
		/// <summary>
		/// 在哈希表中添加指定键和值
		/// </summary>
		/// <param name="key">键</param>
		/// <param name="value">值</param>
		public override void Add(object key, object value)
		{
			base.Add(key,value);
			// base.Add throws on a duplicate before this line, so the list stays free of repeats.
			this.indexArr.Add(key);
		}
		/// <summary>
		/// 按照添加顺序排列的键集合
		/// </summary>
		public override  System.Collections.ICollection Keys
		{
			get
			{
				// Exposes the live list; changing the table while iterating it throws.
				return this.indexArr;
			}
		}
		/// <summary>
		/// 删除全部元素
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			this.indexArr.Clear();
		}
		/// <summary>
		/// 删除键/值对
		/// </summary>
		/// <param name="key">键</param>
		public override void Remove(object key)
		{
			base.Remove(key);
			this.indexArr.Remove(key);
		}
		/// <summary>
		/// 返回哈希表的 IDictionaryEnumerator
		/// </summary>
		/// <returns>IDictionaryEnumerator</returns>
		public override System.Collections.IDictionaryEnumerator GetEnumerator()
		{
			// Enumerates in hash order, not insertion order; iterate Keys for ordered access.
			return base.GetEnumerator();
		}
	}
}
