using System;
using System.Configuration;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Web;

namespace P3Tools.Misc
{
    /// <summary>
    /// A configuration file access class supporting various ways to access configuration files.
    /// </summary>
    public class ConfigFileAccess : AppSettingsReader
    {
        /// <summary>
        /// Parent node from the most recent lookup; each call overwrites it.
        /// </summary>
        private XmlNode node;
        private string m_ConfigId;
        private string m_ConfigFileName;

        /// <summary>
        /// The config id must not be null, because path resolution calls ToLower on it.
        /// </summary>
        public ConfigFileAccess(string p_ConfigId)
        {
            m_ConfigId = p_ConfigId;
            // The path is resolved once here, but the file is read again on every call.
            m_ConfigFileName = GetXmlDocumentFilePath();
        }

        public string ConfigId
        {
            get
            {
                return m_ConfigId;
            }
        }

        //-------------------------------- Get Value -----------------------------

        public string NodeTagKey(string p_Node, string p_Tag, string p_Value)
        {
            // NodeTagKey("appSettings", "add", "Port") gives "//appSettings//add[@key='Port']".
            return string.Format("//{0}//{1}[@key='{2}']", p_Node, p_Tag, p_Value);
        }

        public string GetValue(string p_NodeTagKey)
        {
            string strRet = "";

            // get value as string
            object obj = GetValue(p_NodeTagKey, typeof(string));
            if (obj != null)
                strRet = (string)obj;

            return strRet;
        }

        /// <summary>
        /// A missing element yields "" rather than p_Default, which applies only when the lookup
        /// inside the try fails.
        /// </summary>
        public string GetValue(string p_NodeTagKey, string p_Default)
        {
            string strRet = "";
            object obj = GetValue(p_NodeTagKey, typeof(string));

            if (obj != null)
                strRet = (string)obj;
            else
                strRet = p_Default;

            return strRet;
        }

        /// <summary>
        /// For bool, numeric and date types a missing element gives "", the conversion throws, and
        /// p_Default is returned.
        /// </summary>
        public object GetValue(string p_NodeTagKey, object p_Default, System.Type sType)
        {
            // get value
            object oRet = GetValue(p_NodeTagKey, sType);

            // in case the value is null return default, too
            if (oRet == null)
                oRet = p_Default;

            // return
            return oRet;
        }

        /// <summary>
        /// Hides the base AppSettingsReader.GetValue, so a call through a base reference reaches
        /// the base method.
        /// </summary>
        public new object GetValue(string p_NodeTagKey, System.Type sType)
        {
            XmlDocument doc = LoadDoc();
            object retValue = null;
            string value = "";

            // Get everything upto last // as you can't select nodename[@key...]
            string xmlNode = p_NodeTagKey.Substring(0, p_NodeTagKey.LastIndexOf("//"));

            try
            {
                // select node containing our tag
                node = doc.SelectSingleNode(xmlNode);

                // do we get a node
                if (node != null)
                {
                    // ... and retrieve our value
                    XmlElement xmlElem = (XmlElement)node.SelectSingleNode("." + p_NodeTagKey.Replace(xmlNode, ""));
                    // With no matching element, value stays "".
                    if (xmlElem != null)
                        value = xmlElem.GetAttribute("value");
                }

                // convert to type
                if (sType == typeof(string))
                    retValue = Convert.ToString(value);
                else if (sType == typeof(bool))
                    retValue = Convert.ToBoolean(value);
                else if (sType == typeof(System.Byte))
                    return Convert.ToByte(value);
                else if (sType == typeof(Int32))
                    return Convert.ToInt32(value);
                else if (sType == typeof(Double))
                    retValue = Convert.ToDouble(value);
                else if (sType == typeof(System.DateTime))
                    return Convert.ToDateTime(value);
                else
                    retValue = null;
            }
            catch
            {
                // Any failed conversion or selection returns null, as unsupported types do.
                retValue = null;
            }
            return retValue;
        }

        //-------------------------------- Set Value -----------------------------

        public bool SetValue(string p_NodeTagKey, string val)
        {
            XmlDocument doc = LoadDoc();

            try
            {
                string xmlNode = p_NodeTagKey.Substring(0, p_NodeTagKey.LastIndexOf("//"));

                // select node containing our tag
                node = doc.SelectSingleNode(xmlNode);
                // The parent node is never created; only the keyed child can be.
                if (node == null) return false;


                // ... and retrieve or create and assign our value
                XmlElement xmlElem = (XmlElement)node.SelectSingleNode("." + p_NodeTagKey.Replace(xmlNode, ""));
                // Otherwise an element is built from the last part, so "add[@key='Port']" appends
                // <add key="Port" value="..."/> to the parent.
                if (xmlElem != null)
                    // simple - assign new value
                    xmlElem.SetAttribute("value", val);
                else
                {
                    // we have to create a new key element below our current node
                    xmlNode = p_NodeTagKey.Substring(p_NodeTagKey.LastIndexOf("//") + 2);

                    // create new element
                    XmlElement xmlNewElem = doc.CreateElement(xmlNode.Substring(0, xmlNode.IndexOf("[@")).Trim());

                    // keep what follows the first quote of key='.....']
                    xmlNode = xmlNode.Substring(xmlNode.IndexOf("'") + 1);

                    // add key tag and its value
                    xmlNewElem.SetAttribute("key", xmlNode.Substring(0, xmlNode.IndexOf("'")));                      // add key parameter
                    xmlNewElem.SetAttribute("value", val);

                    // finally assign to parent node
                    node.AppendChild(xmlNewElem);
                }
                // SaveDoc skips web configs, so for them true means only that the document was
                // changed in memory.
                return SaveDoc(doc);
            }
            catch
            {
                return false;
            }
        }

        public bool RemoveElement(string p_NodeTagKey)
        {
            XmlDocument doc = LoadDoc();
            try
            {
                string xmlNode = p_NodeTagKey.Substring(0, p_NodeTagKey.LastIndexOf("//"));

                // select node containing our tag
                node = doc.SelectSingleNode(xmlNode);
                if (node == null) return false;


                // ... and remove element
                node.RemoveChild(node.SelectSingleNode("." + p_NodeTagKey.Replace(xmlNode, "")));

                return SaveDoc(doc);
            }


            catch
            {
                // A key with no matching element also ends here, because RemoveChild rejects a
                // null child.
                return false;
            }
        }

        //-------------------------------- Helpers -------------------------------
        private bool SaveDoc(XmlDocument doc)
        {
            // web.config files are not written
            if (m_ConfigId.ToLower() == "web" || m_ConfigId.ToLower() == "web.config")
            {
            }
            else
            {
                try
                {
                    using (XmlTextWriter w = new System.Xml.XmlTextWriter(m_ConfigFileName, null))
                    {
                        // The whole file is rewritten indented, not just the changed element.
                        w.Formatting = System.Xml.Formatting.Indented;
                        doc.WriteTo(w);
                        w.Flush();
                    }
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        private XmlDocument LoadDoc()
        {
            // create xmldoc and load from file name
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // No external DTDs or entities are resolved while loading.
            doc.XmlResolver = null;
            doc.Load(m_ConfigFileName);
            return doc;
        }

        /// <summary>
        /// For an entry assembly named Tool, "app" or "exe" gives "&lt;exe dir&gt;Tool.exe.config".
        /// Any other id except "web" gives "&lt;exe dir&gt;Tool.config", or "&lt;id&gt;.config"
        /// relative to the current directory when that file is absent.
        /// </summary>
        private string GetXmlDocumentFilePath()
        {
            string ret = "";

            // this enables hosting in multiple environments
            if (m_ConfigId.ToLower() == "app" || m_ConfigId.ToLower() == "app.config" ||
               m_ConfigId.ToLower() == "exe" || m_ConfigId.ToLower() == "exe.config")
                ret = Utilities.GetExeDirectory() + System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ".exe.config";
            else if (m_ConfigId.ToLower() == "web" || m_ConfigId.ToLower() == "web.config")
                ret = HttpContext.Current.Server.MapPath("web.config");
            else
            {
                Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
                if (entry != null)
                    ret = Utilities.GetExeDirectory() + entry.GetName().Name + ".config";

                // this is just in case we are running in a web environment
                if (!File.Exists(ret)) ret = m_ConfigId + ".config";
            }

            return ret;
        }

    }
}
