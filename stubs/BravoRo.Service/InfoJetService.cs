// Stand-in for BravoRo.Service (InfoJet, a commercial server of InfoPath forms on the web): a plain stand-in. Templates
// are kept in memory; a form is shown as its XML in a text box whose posted text ReloadForm/UpdateForm read back.
using System.Collections.Generic;
using System.Web;
using System.Xml;

namespace BravoRo.Service
{
    public class InfoJetContext
    {
        public string ViewName { get; set; }
    }

    public class InfoJetNsResolver
    {
        private readonly string xml;

        public InfoJetNsResolver(string xml) { this.xml = xml; }

        public string GetURI(string prefix)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement.GetNamespaceOfPrefix(prefix);
        }
    }

    public class InfoJetInnerForm
    {
        public InfoJetNsResolver XmlNsResolver { get; set; }
    }

    public class InfoJetForm
    {
        public const string Field = "InfoJetXml";

        public InfoJetForm(string xml)
        {
            Xml = xml ?? "";
            InnerForm = new InfoJetInnerForm { XmlNsResolver = new InfoJetNsResolver(Xml) };
        }

        public string Xml { get; }

        public InfoJetInnerForm InnerForm { get; }

        public string Xhtml => "<textarea name=\"" + Field + "\" rows=\"20\" cols=\"80\">" + HttpUtility.HtmlEncode(Xml) + "</textarea>";
    }

    public static class InfoJetService
    {
        private static readonly Dictionary<string, byte[]> templates = new Dictionary<string, byte[]>();

        public static bool ContainsXSN(string name)
        {
            lock (templates) return templates.ContainsKey(name);
        }

        public static bool Register(HttpContext context, string name, byte[] xsn, string password)
        {
            lock (templates) templates[name] = xsn;
            return true;
        }

        public static InfoJetForm BuildFormByTemplate(HttpContext context, InfoJetContext infoContext, string name)
        {
            return BuildFormByXML(context, infoContext, name, "");
        }

        public static InfoJetForm BuildFormByXML(HttpContext context, InfoJetContext infoContext, string name, string xml)
        {
            if (!ContainsXSN(name))
                throw new KeyNotFoundException(name);
            return new InfoJetForm(xml);
        }

        public static InfoJetForm ReloadForm(HttpContext context)
        {
            return new InfoJetForm(context.Request.Form[InfoJetForm.Field]);
        }

        public static InfoJetForm UpdateForm(HttpContext context)
        {
            return ReloadForm(context);
        }
    }
}
