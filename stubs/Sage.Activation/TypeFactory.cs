// Stand-in for component activation (Sage.Activation): a component is <Component Assembly="" Type=""/>.
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Sage.Activation
{
    public static class ActivationConfigBuilder
    {
        public static string ComponentXml(object component)
        {
            Type type = component.GetType();
            return new XElement("Component", new XAttribute("Assembly", type.Assembly.GetName().Name), new XAttribute("Type", type.FullName)).ToString();
        }
    }

    public static class TypeFactory
    {
        public static object CreateObject(XmlNode component)
        {
            return Create(component.Attributes["Assembly"].Value, component.Attributes["Type"].Value);
        }

        public static object CreateObject(XPathNodeIterator component)
        {
            return Create(component.Current.GetAttribute("Assembly", ""), component.Current.GetAttribute("Type", ""));
        }

        private static object Create(string assembly, string type)
        {
            return Activator.CreateInstance(Assembly.Load(assembly).GetType(type, true));
        }
    }
}
