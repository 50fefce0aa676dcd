/*
 * Writes and reads the name links from an activity to its follow or timeout activities as child
 * elements. Each serialize method writes one element per linked activity, with only its name,
 * inside an element the caller has already opened. Each deserialize method looks up those names in
 * the process, so every activity must already be in the process. It records each link both ways:
 * the target is added to the source, and the source becomes a precursor of the target.
 */
#region References
using System;
using System.Xml;

#endregion

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// The ActivitySerializeAssistant,which assists the serialization.
    /// </summary>
    [Serializable]
    public class ActivitySerializeAssistant
    {
        /// <summary>
        /// Serialize Follow Activities to xml.
        /// </summary>
        /// <param name="Writer">XmlTextWriter</param>
        /// <param name="Activity">IWFFollowable</param>
        public static void FollowActivitiesSerialize(XmlTextWriter Writer, IWFFollowable Activity)
        {
            IWFActivityDefinition[] followActivities = Activity.FollowActivities;
            // An empty array writes nothing. The elements come out in array order.
            for (int i = 0; i < followActivities.Length; i++)
            {
                IWFActivityDefinition acty = followActivities[i];
                Writer.WriteStartElement(ResourceStrings.ActivityElement);
                Writer.WriteAttributeString(ResourceStrings.NameAttribute, acty.Name);
                Writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Deserialize Follow Activities from xml.
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <param name="Process">IWFProcessDefinition</param>
        /// <param name="Activity">IWFFollowable</param>
        public static void FollowActivitiesDeserialize(XmlNode node, IWFProcessDefinition Process, IWFFollowable Activity)
        {
            foreach (XmlNode childNode in node.ChildNodes)//派生出的活动
            {
                // The element name is matched without regard to case. Other child nodes, including
                // text and comments, are skipped.
                if (string.Compare(childNode.Name, ResourceStrings.ActivityElement, true) == 0)
                {
                    // If a matching element has no name attribute, the indexer yields null and
                    // reading Value throws out of this method.
                    IWFActivityDefinition subActivity = Process.FindActivityByName(childNode.Attributes[ResourceStrings.NameAttribute].Value);
                    // A name that no activity in the process carries is skipped without notice, so
                    // that link is dropped.
                    if (subActivity != null)
                    {
                        // The target must implement IWFPrecurseable and the source
                        // IWFActivityDefinition. Otherwise the cast on the next line throws after
                        // the forward link has already been added.
                        Activity.AddFollowActivity(subActivity);
                        ((IWFPrecurseable)subActivity).AddPrecurseActivity((IWFActivityDefinition)Activity);
                    }
                }
            }
        }

        /// <summary>
        /// Serialize Timeout Activities to xml.
        /// </summary>
        /// <param name="Writer">XmlTextWriter</param>
        /// <param name="Activity">IWFTimeoutable</param>
        public static void TimeoutActivitiesSerialize(XmlTextWriter Writer, IWFTimeoutable Activity)
        {
            IWFActivityDefinition[] timeoutActivities = Activity.TimeoutActivities;
            for (int i = 0; i < timeoutActivities.Length; i++)
            {
                IWFActivityDefinition acty = timeoutActivities[i];
                Writer.WriteStartElement(ResourceStrings.ActivityElement);
                Writer.WriteAttributeString(ResourceStrings.NameAttribute, acty.Name);
                Writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Deserialize Timeout Activities from xml.
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <param name="Process">IWFProcessDefinition</param>
        /// <param name="Activity">IWFTimeoutable</param>
        public static void TimeoutActivitiesDeserialize(XmlNode node, IWFProcessDefinition Process, IWFTimeoutable Activity)
        {
            foreach (XmlNode childNode in node.ChildNodes)//派生出的活动
            {
                if (string.Compare(childNode.Name, ResourceStrings.ActivityElement, true) == 0)
                {
                    IWFActivityDefinition subActivity = Process.FindActivityByName(childNode.Attributes[ResourceStrings.NameAttribute].Value);
                    if (subActivity != null)
                    {
                        // Timeout targets get the same precursor back link as follow targets, so
                        // the precursor side does not record which kind of link added it.
                        Activity.AddTimeoutActivity(subActivity);
                        ((IWFPrecurseable)subActivity).AddPrecurseActivity((IWFActivityDefinition)Activity);
                    }
                }
            }
        }
    }
}
