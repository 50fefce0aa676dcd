/*
 * Holds one participant definition as plain data: a type, a display name, a parameter, an
 * attribute and a tag, each exposed through a property that stores and returns its field without
 * checks.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// Lets the runtime serialize all five fields.
    /// </summary>
    [Serializable]
    public class WFParticipantdefItem
    {
        ParticipantType _type;
        string _displayName;
        string _parameter;
        string _attribute;
        string _tag;
        public WFParticipantdefItem()
        { }
        /// <summary>
        /// Sets only three of the five values, so Type keeps its enum default and Tag stays null
        /// until assigned.
        /// </summary>
        public WFParticipantdefItem(string displayname, string parameter, string attribute)
        {
            DisplayName = displayname;
            Parameter = parameter;
            Attribute = attribute;
        }
        public ParticipantType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        public string Parameter
        {
            get { return _parameter; }
            set { _parameter = value; }
        }
        public string Attribute
        {
            get { return _attribute; }
            set { _attribute = value; }
        }
        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
    }
}
