using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// Reads the objects the designer keeps in a drawing's cells (the process in the document sheet,
    /// a referenced activity in its shape) and binds only the types it writes there: its own and the
    /// engine library's, the plug-ins' actions, and plain values, Hashtable, ArrayList and List of
    /// those. Any other type stops the read with a SerializationException.
    /// </summary>
    public sealed class DocumentBinder : SerializationBinder
    {
        public static object DeSerialize(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new DocumentBinder();
                return formatter.Deserialize(ms);
            }
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = FormatterServices.GetTypeFromAssembly(Assembly.Load(assemblyName), typeName);
            if (type == null || !IsWritten(type))
                throw new SerializationException("Type " + typeName + ", " + assemblyName + " is not read from a drawing");
            return type;
        }

        private static bool IsWritten(Type type)
        {
            if (type.IsArray)
                return IsWritten(type.GetElementType());
            if (type.IsGenericType)
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsWritten(type.GetGenericArguments()[0]);
            return type.Assembly == typeof(DocumentBinder).Assembly || type.Assembly == typeof(IWFAction).Assembly
                || typeof(IWFAction).IsAssignableFrom(type)
                || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal)
                || type == typeof(Hashtable) || type == typeof(ArrayList)
                // DBNull, the value of a cleared grid cell, is written as this holder.
                || type.FullName == "System.UnitySerializationHolder";
        }
    }
}
