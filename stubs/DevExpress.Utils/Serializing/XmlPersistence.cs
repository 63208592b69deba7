// Stand-in for the XML persistence helpers of DevExpress.Utils.Serializing.Helpers (DevExpress.Utils is not served).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace DevExpress.Utils.Serializing.Helpers {
    public interface IXmlContextItem {
        string Name { get; }
        object Value { get; }
        object DefaultValue { get; }
        string ValueToString();
    }

    /// <summary>
    /// One named value of an XML element. As an attribute, ValueToString gives the attribute text;
    /// as a child element, ValueToString gives that element's XML.
    /// </summary>
    public abstract class XmlContextItem : IXmlContextItem {
        protected XmlContextItem(string name, object value, object defaultValue) {
            Name = name;
            Value = value;
            DefaultValue = defaultValue;
        }
        public string Name { get; }
        public object Value { get; }
        public object DefaultValue { get; }
        public abstract string ValueToString();
        /// <summary>A value equal to its default is left out when written, and the reader supplies the default.</summary>
        public virtual bool IsDefaultValue { get { return Equals(Value, DefaultValue); } }
    }

    public class IntegerContextAttribute : XmlContextItem {
        public IntegerContextAttribute(string name, int value, int defaultValue) : base(name, value, defaultValue) { }
        public override string ValueToString() { return ((int)Value).ToString(CultureInfo.InvariantCulture); }
    }
    public class BooleanContextAttribute : XmlContextItem {
        public BooleanContextAttribute(string name, bool value, bool defaultValue) : base(name, value, defaultValue) { }
        public override string ValueToString() { return (bool)Value ? "true" : "false"; }
    }
    public class GuidContextAttribute : XmlContextItem {
        public GuidContextAttribute(string name, Guid value, Guid defaultValue) : base(name, value, defaultValue) { }
        public override string ValueToString() { return ((Guid)Value).ToString("D"); }
    }
    public class StringContextAttribute : XmlContextItem {
        public StringContextAttribute(string name, string value, string defaultValue) : base(name, value, defaultValue) { }
        public override string ValueToString() { return (string)Value ?? string.Empty; }
    }
    public class DateTimeContextAttribute : XmlContextItem {
        internal const string Format = "MM/dd/yyyy HH:mm:ss.FFFFFFF";
        public DateTimeContextAttribute(string name, DateTime value, DateTime defaultValue) : base(name, value, defaultValue) { }
        public override string ValueToString() { return ((DateTime)Value).ToString(Format, CultureInfo.InvariantCulture); }
    }
    public class TimeSpanContextAttribute : XmlContextItem {
        public TimeSpanContextAttribute(string name, TimeSpan value, TimeSpan defaultValue) : base(name, value, defaultValue) { }
        public override string ValueToString() { return ((TimeSpan)Value).ToString("c", CultureInfo.InvariantCulture); }
    }

    public interface IXmlContext {
        string ElementName { get; }
        IList<IXmlContextItem> Attributes { get; }
        IList<IXmlContextItem> Elements { get; }
    }

    public class XmlContext : IXmlContext {
        public XmlContext(string elementName) {
            ElementName = elementName;
            Attributes = new List<IXmlContextItem>();
            Elements = new List<IXmlContextItem>();
        }
        public string ElementName { get; }
        public IList<IXmlContextItem> Attributes { get; }
        public IList<IXmlContextItem> Elements { get; }
    }

    public static class XmlDocumentHelper {
        public static XmlNode GetDocumentElement(XmlDocument document) {
            return document == null ? null : document.DocumentElement;
        }
    }

    /// <summary>
    /// Writes an object as one XML element built from its context, and reads it back through the
    /// loader that the derived helper supplies.
    /// </summary>
    public abstract class XmlPersistenceHelper {
        public abstract ObjectXmlLoader CreateObjectXmlLoader(XmlNode root);
        protected abstract IXmlContext GetXmlContext();

        public virtual string ToXml() {
            IXmlContext context = GetXmlContext();
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = false, ConformanceLevel = ConformanceLevel.Fragment };
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(new StringWriter(sb, CultureInfo.InvariantCulture), settings)) {
                writer.WriteStartElement(context.ElementName);
                foreach (IXmlContextItem attribute in context.Attributes) {
                    var item = attribute as XmlContextItem;
                    if (item != null && item.IsDefaultValue)
                        continue;
                    writer.WriteAttributeString(attribute.Name, attribute.ValueToString());
                }
                foreach (IXmlContextItem element in context.Elements) {
                    string xml = element.ValueToString();
                    if (!string.IsNullOrEmpty(xml))
                        writer.WriteRaw(xml);
                }
                writer.WriteEndElement();
            }
            return sb.ToString();
        }
        /// <summary>Empty or null XML gives null.</summary>
        public object FromXml(string xml) {
            if (string.IsNullOrEmpty(xml))
                return null;
            return FromXmlNode(XmlDocumentHelper.GetDocumentElement(SafeXml.CreateDocument(xml)));
        }
        public object FromXmlNode(XmlNode root) {
            if (root == null)
                return null;
            return CreateObjectXmlLoader(root).ObjectFromXml();
        }
    }

    /// <summary>
    /// Reads an object from one element; each ReadAttributeAs method gives the default when the
    /// attribute is missing.
    /// </summary>
    public abstract class ObjectXmlLoader {
        protected ObjectXmlLoader(XmlNode root) {
            Root = root;
        }
        public XmlNode Root { get; }
        public abstract object ObjectFromXml();

        protected string ReadAttributeAsString(string name, string defaultValue) {
            XmlAttribute attribute = Root != null && Root.Attributes != null ? Root.Attributes[name] : null;
            return attribute == null ? defaultValue : attribute.Value;
        }
        protected int ReadAttributeAsInt(string name, int defaultValue) {
            string value = ReadAttributeAsString(name, null);
            return value == null ? defaultValue : int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
        protected bool ReadAttributeAsBoolean(string name, bool defaultValue) {
            string value = ReadAttributeAsString(name, null);
            return value == null ? defaultValue : bool.Parse(value);
        }
        protected Guid ReadAttributeAsGuid(string name, Guid defaultValue) {
            string value = ReadAttributeAsString(name, null);
            return value == null ? defaultValue : Guid.Parse(value);
        }
        protected DateTime ReadAttributeAsDateTime(string name, DateTime defaultValue) {
            string value = ReadAttributeAsString(name, null);
            if (value == null)
                return defaultValue;
            DateTime result;
            if (DateTime.TryParseExact(value, DateTimeContextAttribute.Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                return result;
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
        protected TimeSpan ReadAttributeAsTimeSpan(string name, TimeSpan defaultValue) {
            string value = ReadAttributeAsString(name, null);
            return value == null ? defaultValue : TimeSpan.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Writes a collection as one element holding an element per item.
    /// </summary>
    public abstract class CollectionXmlPersistenceHelper : XmlPersistenceHelper {
        readonly ICollection collection;
        protected CollectionXmlPersistenceHelper(ICollection collection) {
            this.collection = collection;
        }
        protected ICollection Collection { get { return collection; } }
        protected abstract string XmlCollectionName { get; }
        protected abstract ObjectCollectionXmlLoader CreateObjectCollectionXmlLoader(XmlNode root);
        protected abstract IXmlContextItem CreateXmlContextItem(object obj);
        public override ObjectXmlLoader CreateObjectXmlLoader(XmlNode root) {
            return CreateObjectCollectionXmlLoader(root);
        }
        protected override IXmlContext GetXmlContext() {
            var context = new XmlContext(XmlCollectionName);
            foreach (object obj in collection)
                context.Elements.Add(CreateXmlContextItem(obj));
            return context;
        }
    }

    /// <summary>
    /// Reads each child element of the collection element into the target collection, which is
    /// cleared first.
    /// </summary>
    public abstract class ObjectCollectionXmlLoader : ObjectXmlLoader {
        protected ObjectCollectionXmlLoader(XmlNode root) : base(root) { }
        protected abstract ICollection Collection { get; }
        protected abstract string XmlCollectionName { get; }
        protected abstract object LoadObject(XmlNode root);
        protected abstract void AddObjectToCollection(object obj);
        protected abstract void ClearCollectionObjects();
        public override object ObjectFromXml() {
            ClearCollectionObjects();
            if (Root != null && Root.Name == XmlCollectionName) {
                foreach (XmlNode child in Root.ChildNodes) {
                    if (child.NodeType != XmlNodeType.Element)
                        continue;
                    object obj = LoadObject(child);
                    if (obj != null)
                        AddObjectToCollection(obj);
                }
            }
            return Collection;
        }
    }
}
