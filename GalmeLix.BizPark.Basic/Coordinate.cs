#region References
using System;
using System.Xml;

#endregion




namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// The coordinates of the Activity
    /// </summary>
    [Serializable]
    public class Coordinate : IXmlSerializable
    {
        /// <summary>
        /// The ID
        /// </summary>
        private string m_ID;

        /// <summary>
        /// The bottom
        /// </summary>
        private double m_Bottom;

        /// <summary>
        /// The left
        /// </summary>
        private double m_Left;

        /// <summary>
        /// The right
        /// </summary>
        private double m_Right;

        /// <summary>
        /// The top
        /// </summary>
        private double m_Top;

        /// <summary>
        /// Name of the activity
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Initializes a new instance of the Coordinate class.
        /// </summary>
        public Coordinate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Coordinate class.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <param name="top">The top.</param>
        /// <param name="bottom">The bottom.</param>
        public Coordinate(double left, double right, double top, double bottom)
        {
            // The values are stored exactly as given; nothing checks that left is at most right or
            // that top is at most bottom.
            this.m_Left = left;
            this.m_Right = right;
            this.m_Top = top;
            this.m_Bottom = bottom;
        }

        /// <summary>
        /// Initializes a new instance of the Coordinate class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <param name="top">The top.</param>
        /// <param name="bottom">The bottom.</param>
        public Coordinate(string name, double left, double right, double top, double bottom)
            : this(left, right, top, bottom)
        {
            // Name and ID stay null unless they are set here or by deserialization.
            m_Name = name;
        }

        /// <summary>
        /// Xmls the deserialize.
        /// </summary>
        /// <param name="node">The node.</param>
        public virtual void XmlDeserialize(XmlNode node)
        {
            // Attributes are mapped onto this object's properties by the shared actor; subclasses
            // may override to read more.
            XmlSerializeActor.XmlDeserializeAttr(this, node);
        }

        /// <summary>
        /// Xmls the serialize.
        /// </summary>
        /// <param name="Writer">The writer.</param>
        public virtual void XmlSerialize(XmlTextWriter Writer)
        {
            // Only attributes are written; the caller has to open and close the enclosing element.
            XmlSerializeActor.XmlSerializeAttr(this, Writer);
        }

        /// <summary>
        /// Gets or sets ID
        /// </summary>
        /// <value>string</value>
        public string ID
        {
            set
            {
                m_ID = value;
            }
            get
            {
                return m_ID;
            }
        }

        /// <summary>
        /// Gets or sets the Bottom postion of the activity.
        /// </summary>
        /// <value> 
        /// The Bottom postion of the activity.
        /// </value>
        public double Bottom
        {
            set
            {
                m_Bottom = value;
            }
            get
            {
                return m_Bottom;
            }
        }

        /// <summary>
        /// Gets or sets the Left postion of the activity.
        /// </summary>
        /// <value> 
        /// The Left postion of the activity.
        /// </value>
        public double Left
        {
            set
            {
                m_Left = value;
            }
            get
            {
                return m_Left;
            }
        }

        /// <summary>
        /// Gets or sets the Right postion of the activity.
        /// </summary>
        /// <value> 
        /// The Right postion of the activity.
        /// </value>
        public double Right
        {
            set
            {
                this.m_Right = value;
            }
            get
            {
                return this.m_Right;
            }
        }

        /// <summary>
        /// Gets or sets the Top postion of the activity.
        /// </summary>
        /// <value> 
        /// The Top postion of the activity.
        /// </value>
        public double Top
        {
            set
            {
                m_Top = value;
            }
            get
            {
                return m_Top;
            }
        }

        /// <summary>
        /// Gets or sets the activity name.
        /// </summary>
        /// <value> 
        /// The name of the activity.
        /// </value>
        public string Name
        {
            set
            {
                m_Name = value;
            }
            get
            {
                return m_Name;
            }
        }
    }
}
