/*
 * Converts an object graph to BinaryFormatter bytes and back through a memory stream; every object
 * in the graph must be serializable.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 二进制序列化
	/// </summary>
	public class BinarySerializeActor
	{
		public static byte[] Serialize(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new BinaryFormatter().Serialize(ms, obj);
				return ms.ToArray();
			}
		}

		public static object DeSerialize(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream(data))
			{
				return new BinaryFormatter().Deserialize(ms);
			}
		}
	}
}
