/*
 * Converts objects to and from XML strings in two ways. Objects implementing IXmlSerializable
 * write their own content inside a caller-named root element and later read it back from the
 * document element; the two attribute helpers let such objects map their simple public properties
 * to lowercase XML attributes and back through reflection. Any other object goes through the
 * framework XmlSerializer, chosen by its runtime type. Output strings are UTF-8 without a
 * byte-order mark, and a failure on one property or attribute is logged through Logger and skipped
 * rather than thrown.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections;
using System.Reflection;
using System.Globalization;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// Xml 序列化与反序列化辅助类
    /// </summary>
    [Serializable]
    public class XmlSerializeActor
    {
        /// <summary>
        /// 通过xml节点的属性设置指定对象实例的属性值
        /// </summary>
        public static void XmlDeserializeAttr(object obj, XmlNode node)
        {
            // Maps lowercase property name to its PropertyInfo, so attribute names match
            // properties regardless of case; Add throws if two writable properties differ only in
            // case, and this loop is outside the try.
            Hashtable table = new Hashtable();

            foreach (PropertyInfo p in obj.GetType().GetProperties())
            {
                if (p.CanWrite)
                {
                    table.Add(p.Name.ToLower(), p);
                }
            }

            string name = null;
            PropertyInfo property = null;

            // Each attribute is handled in its own try, so one bad value is logged and the rest
            // still get applied.
            foreach (XmlAttribute attr in node.Attributes)
            {
                try
                {
                    name = attr.Name.ToLower();
                    // Attributes with no matching writable property yield null here and are
                    // ignored.
                    property = table[name] as PropertyInfo;
                    if (property != null)
                    {
                        if (property.PropertyType.Equals(typeof(string)))
                        {
                            property.SetValue(obj, attr.Value, null);
                            continue;
                        }

                        if (property.PropertyType.Equals(typeof(bool)))
                        {
                            bool boolValue = ConvertActor.ToBoolean(attr.Value);
                            property.SetValue(obj, boolValue, null);
                            continue;
                        }

                        if (property.PropertyType.Equals(typeof(int)))
                        {
                            // An empty attribute gives 0; int.Parse uses the current culture,
                            // unlike the double and float branches below.
                            int intValue = string.IsNullOrEmpty(attr.Value) ? 0 : int.Parse(attr.Value);
                            property.SetValue(obj, intValue, null);
                            continue;
                        }

                        if (property.PropertyType.Equals(typeof(double)))
                        {
                            double doubleValue = 0.0;

                            // Empty text leaves 0.0; parsing with the invariant culture matches
                            // the "R" text written by XmlSerializeAttr, e.g. "2.5" reads back as
                            // 2.5 on any machine.
                            if (!string.IsNullOrEmpty(attr.Value))
                            {
                                doubleValue = double.Parse(attr.Value, CultureInfo.InvariantCulture);
                            }

                            property.SetValue(obj, doubleValue, null);
                            continue;
                        }

                        if (property.PropertyType.Equals(typeof(float)))
                        {
                            float floatValue = 0.0f;
                            if (!string.IsNullOrEmpty(attr.Value))
                            {
                                floatValue = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                            }
                            property.SetValue(obj, floatValue, null);
                            continue;
                        }

                        if (property.PropertyType.Equals(typeof(DateTime)))
                        {
                            DateTime dateTimeValue = ConvertActor.ToDateTime(attr.Value);
                            property.SetValue(obj, dateTimeValue, null);
                            continue;
                        }

                        // Enum types have System.Enum as their direct base type, so this catches
                        // every enum property; property types not listed above are left untouched.
                        if (property.PropertyType.BaseType == typeof(Enum))
                        {
                            object objEnum = ConvertActor.StringToEnum(property.PropertyType, attr.Value);
                            // A null conversion result leaves the property at its current value.
                            if (objEnum != null)
                            {
                                property.SetValue(obj, objEnum, null);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(ex);
                }
            }
        }

        /// <summary>
        /// 序列化对象属性
        /// </summary>
        public static void XmlSerializeAttr(object obj, XmlTextWriter Writer)
        {
            // Writes attributes on the element the caller has already opened, so it must be called
            // between WriteStartElement and WriteEndElement.
            foreach (PropertyInfo p in obj.GetType().GetProperties())
            {
                try
                {
                    // Only properties that can be both read and written are emitted, so everything
                    // written can be restored by XmlDeserializeAttr.
                    if (p.CanRead && p.CanWrite)
                    {
                        if (p.PropertyType.Equals(typeof(string)) ||
                            p.PropertyType.Equals(typeof(int)) ||
                            p.PropertyType.Equals(typeof(double)) ||
                            p.PropertyType.Equals(typeof(float)) ||
                            p.PropertyType.Equals(typeof(bool)) ||
                            p.PropertyType.Equals(typeof(DateTime)) ||
                            p.PropertyType.BaseType == typeof(Enum)
                            )
                        {
                            object value = p.GetValue(obj, null);
                            // Null values and values whose text is empty are skipped, so such
                            // properties keep their defaults on reading.
                            if (value != null && value.ToString() != string.Empty)
                            {
                                // Numbers and dates are written in the invariant culture's
                                // round-trip forms, so any machine reads back the same value.
                                string text = value.ToString();
                                if (value is double) text = ((double)value).ToString("R", CultureInfo.InvariantCulture);
                                else if (value is float) text = ((float)value).ToString("R", CultureInfo.InvariantCulture);
                                else if (value is DateTime) text = ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
                                // Names are lowercased to match the lookup table built in
                                // XmlDeserializeAttr.
                                Writer.WriteAttributeString(p.Name.ToLower(), text);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(ex);
                }
            }
        }

        #region XmlSerialize 与 XmlDeserialize

        /// <summary>
        /// Xml序列化
        /// </summary>
        public static string SerializeToXml(IXmlSerializable obj, string root)
        {
            // A null object yields an empty string rather than an empty document.
            if (obj == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(root))
            {
                // A default root element name is used when the caller gives none.
                root = "UNREADABLE_STRING";
            }

            MemoryStream stream = new MemoryStream();
            // UTF8Encoding(false) omits the byte-order mark, so the returned string does not start
            // with an extra character.
            XmlTextWriter Writer = new XmlTextWriter(stream, new UTF8Encoding(false));
            Writer.WriteStartDocument();
            Writer.WriteStartElement(root);
            // The object writes its own attributes and children inside the root element opened
            // just above.
            obj.XmlSerialize(Writer);
            Writer.WriteEndElement();
            Writer.Flush();
            Writer.Close();
            stream.Close();
            // MemoryStream.ToArray still returns the buffered bytes after Close, which is why
            // closing first is allowed here.
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// 序列化XML
        /// </summary>
        public static string SerializeToXml(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }

            // The serializer is built from the runtime type, so a derived object is serialized
            // with its own members.
            XmlSerializer ser = new XmlSerializer(obj.GetType());
            MemoryStream stream = new MemoryStream();
            TextWriter Writer = new StreamWriter(stream, new UTF8Encoding(false));
            ser.Serialize(Writer, obj);
            Writer.Flush();
            Writer.Close();
            stream.Close();

            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Xml反序列化对象
        /// </summary>
        public static object DeserializeFromXml(Type type, string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            XmlSerializer mySerializer = new XmlSerializer(type);
            // The string is turned back into UTF-8 bytes, mirroring the encoding used by
            // SerializeToXml.
            Stream myStream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
            // XmlSerializer.Deserialize throws InvalidOperationException when the text does not
            // fit the type; the caller must cast the result.
            return mySerializer.Deserialize(myStream);
        }

        /// <summary>
        /// Xml反序列化容器
        /// </summary>
        public static void DeserializeFromXml(IXmlSerializable obj,
            string xml)
        {
            // A null object or empty text is a silent no-op, so the object keeps its current
            // state.
            if (obj == null || string.IsNullOrEmpty(xml))
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the text are not fetched
            // while loading.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            // The document element is the root written by SerializeToXml, so the object reads the
            // same level it wrote.
            obj.XmlDeserialize(doc.DocumentElement);
        }
        #endregion
    }

    /// <summary>
    /// Xml序列化接口
    /// </summary>
    public interface IXmlSerializable
    {
        /// <summary>
        /// Xml序列化
        /// </summary>
        void XmlSerialize(XmlTextWriter Writer);

        /// <summary>
        /// Xml反序列化
        /// </summary>
        void XmlDeserialize(XmlNode node);
    }
}
