/*
 * Writes one value into an InfoPath XML document and saves the whole updated document on the
 * process. Execute resolves the XML and the namespace placeholders, binds the namespace to "my"
 * and selects the first node at XPath. It then sets that node's text to the resolved XData and
 * stores OuterXml as a custom attribute named after the data-set placeholder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.InfopathAction
{
    [Serializable]
    [DisplayName("设置XPath的值")]
    public class SetXPathAction : IWFAction
    {
        private string _xns = "${xns}";
        private string _InfoPathXml ="${infopathxml}";


        [Description("名空间")]
        [Category("基本")]
        [DisplayName("名空间")]
        public string XMLNameSpace
        {
            get { return _xns; }
            set { _xns = value; }
        }


        [Description("Infopath数据集")]
        [Category("基本")]
        [DisplayName("数据集")]
        public string InfoPathXml
        {
            get { return _InfoPathXml; }
            set { _InfoPathXml = value; }
        }


        [Category("基本")]
        [DisplayName("XPath路径")]
        [Description("XPath路径")]
        public string XPath { get; set; }


        [DisplayName("值")]
        [Description("此处可设定变量,如${value}")]
        [Category("基本")]
        public string XData { get; set; }


        public void Execute(IWFContext Context)
        {
            object oinput = Context.Application.ParsePropertyValue(Context.Event, InfoPathXml);

            // When the XML placeholder resolves to null, the action logs a message and changes
            // nothing.
            if (oinput == null)
            {
                Logger.Write("Infopath数据集不存在");
                return;
            }
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(oinput.ToString());
            oinput = Context.Application.ParsePropertyValue(Context.Event, XMLNameSpace);
            if (oinput == null)
            {
                oinput = "http://schemas.microsoft.com/office/infopath/2003/myXSD/2005-10-21T21:12:27";
            }
            System.Xml.XmlNamespaceManager xmlNamespaceManager = new System.Xml.XmlNamespaceManager(doc.NameTable);
            xmlNamespaceManager.AddNamespace("my", oinput.ToString());
            System.Xml.XmlNode node = doc.SelectSingleNode(XPath, xmlNamespaceManager);
            // With no matching node, the method returns without saving the document.
            if (node == null)
            {
                return;
            }
            oinput = Context.Application.ParsePropertyValue(Context.Event, XData);
            // If XData resolves to null, the node's text is set to empty rather than left
            // unchanged.
            node.InnerText = oinput == null ? "" : oinput.ToString();
            // The attribute key comes from the placeholder text itself: "${infopathxml}" loses its
            // first two characters and then its trailing '}', giving "infopathxml".
            string controlname = _InfoPathXml.Remove(0, 2);
            controlname = controlname.Trim(new char[] { '}'});
            Context.Application.SetCustomAttribute(Context.Process.ID, controlname, doc.OuterXml);
        }
    }
}
