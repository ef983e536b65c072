// Stand-in for XML-RPC.NET (CookComputing.XmlRpc), which no registry serves here: the members ValidataSpace calls.
// XmlRpcProxyGen.Create builds a proxy for an interface that sends each call as an XML-RPC request over HTTP.
using System;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class XmlRpcUrlAttribute : Attribute
    {
        public XmlRpcUrlAttribute(string Uri) { this.Uri = Uri; }
        public string Uri { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string Method) { this.Method = Method; }
        public string Method { get; private set; }
    }

    public interface IXmlRpcProxy
    {
        string Url { get; set; }
        int Timeout { get; set; }
    }

    public static class XmlRpcProxyGen
    {
        public static T Create<T>() { return (T)new XmlRpcClient(typeof(T)).GetTransparentProxy(); }
    }

    class XmlRpcClient : RealProxy
    {
        string Url;
        int Timeout = 100000;

        internal XmlRpcClient(Type type) : base(type)
        {
            XmlRpcUrlAttribute url = (XmlRpcUrlAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRpcUrlAttribute));
            if (url != null) Url = url.Uri;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            try
            {
                object result = null;
                if (method.DeclaringType != typeof(IXmlRpcProxy)) result = Call(method, call.Args);
                else if (method.Name == "get_Url") result = Url;
                else if (method.Name == "set_Url") Url = (string)call.Args[0];
                else if (method.Name == "get_Timeout") result = Timeout;
                else Timeout = (int)call.Args[0];
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, call);
            }
        }

        object Call(MethodInfo method, object[] args)
        {
            XmlRpcMethodAttribute name = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
            StringBuilder body = new StringBuilder("<?xml version=\"1.0\"?><methodCall><methodName>");
            body.Append(SecurityElement.Escape(name != null ? name.Method : method.Name)).Append("</methodName><params>");
            foreach (object arg in args) body.Append("<param>").Append(Value(arg)).Append("</param>");
            body.Append("</params></methodCall>");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.Timeout = Timeout;
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());
            using (var stream = request.GetRequestStream()) stream.Write(data, 0, data.Length);
            XmlDocument doc = new XmlDocument();
            using (WebResponse response = request.GetResponse())
            using (var stream = response.GetResponseStream()) doc.Load(stream);

            XmlNode fault = doc.SelectSingleNode("/methodResponse/fault/value");
            if (fault != null)
                throw new Exception("XML-RPC fault " + fault.SelectSingleNode(".//member[name='faultCode']/value").InnerText + ": " + fault.SelectSingleNode(".//member[name='faultString']/value").InnerText);
            if (method.ReturnType == typeof(void)) return null;
            return Parse(doc.SelectSingleNode("/methodResponse/params/param/value"), method.ReturnType);
        }

        // A null is sent as an empty string.
        static string Value(object v)
        {
            if (v is int) return "<value><i4>" + v + "</i4></value>";
            if (v is bool) return "<value><boolean>" + ((bool)v ? 1 : 0) + "</boolean></value>";
            if (v is double) return "<value><double>" + ((double)v).ToString("R", CultureInfo.InvariantCulture) + "</double></value>";
            if ((v == null) || (v is string)) return "<value><string>" + SecurityElement.Escape((string)v ?? "") + "</string></value>";
            // Any other argument, including arrays and DateTime, goes out as a struct of its
            // public instance fields, so these become empty structs, unlike XML-RPC.NET, which
            // sends array and dateTime.iso8601 values.
            StringBuilder s = new StringBuilder("<value><struct>");
            foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                s.Append("<member><name>").Append(f.Name).Append("</name>").Append(Value(f.GetValue(v))).Append("</member>");
            return s.Append("</struct></value>").ToString();
        }

        static object Parse(XmlNode value, Type type)
        {
            XmlNode typed = value.SelectSingleNode("*");
            string kind = (typed == null) ? "string" : typed.Name;
            string text = value.InnerText;
            switch (kind)
            {
                case "i4":
                case "int": return Convert.ChangeType(int.Parse(text, CultureInfo.InvariantCulture), type);
                case "boolean": return text.Trim() == "1";
                case "double": return double.Parse(text, CultureInfo.InvariantCulture);
                case "struct":
                    object result = Activator.CreateInstance(type);
                    foreach (XmlNode member in typed.SelectNodes("member"))
                    {
                        FieldInfo f = type.GetField(member.SelectSingleNode("name").InnerText);
                        if (f != null) f.SetValue(result, Parse(member.SelectSingleNode("value"), f.FieldType));
                    }
                    return result;
                // Array, dateTime.iso8601 and base64 replies fall through to here and come back as
                // their text, and struct members fill fields only, unlike XML-RPC.NET, which maps
                // these types and also sets properties.
                default: return text;
            }
        }
    }
}
