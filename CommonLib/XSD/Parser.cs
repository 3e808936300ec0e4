/*
 * Loads an XSD schema, either from a file or from a stream that can be topped up with simple types
 * from a main schema document. It compiles the schema in its own XmlSchemaSet. It can then collect
 * every attribute reachable from the global elements and global types into a map keyed by name, by
 * walking complex types and their content particles recursively.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace CommonLib.XSD
{
    /// <summary>
    /// Схема xsd, собранная (XmlSchemaSet.Compile) для разбора атрибутов и их ограничений.
    /// </summary>
    public class Parser
    {
        protected XmlSchemaSet set = new XmlSchemaSet();
        protected XmlSchema schema;
        /// <summary>
        /// Set only by the file constructor; it stays null for schemas read from a stream.
        /// </summary>
        public string Path { get; private set; }

        public Parser(string xsdPath)
        {
            Path = xsdPath;
            // The resolver lets include and import references in the file be loaded during
            // compile.
            set.XmlResolver = new XmlUrlResolver();
            using (XmlReader r = XmlReader.Create(xsdPath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
                schema = XmlSchema.Read(r, null);
            compile();
        }

        public Parser(MemoryStream ms) : this(ms, null)
        {
        }

        /// <summary>
        /// Схема из потока; именованные простые типы, которых в ней нет, берутся из docShema (основной схемы формы).
        /// </summary>
        public Parser(MemoryStream ms, XmlDocument docShema)
        {
            // The schema is read from the stream's current position.
            schema = XmlSchema.Read(ms, null);
            if (docShema != null)
            {
                // Holds the names of every type the stream schema defines itself, simple or
                // complex. A main-schema simple type with one of these names is not copied, so the
                // local definition wins.
                var own = new HashSet<string>();
                foreach (XmlSchemaObject o in schema.Items)
                    if (o is XmlSchemaType) own.Add(((XmlSchemaType)o).Name);
                XmlSchema main;
                using (XmlReader r = new XmlNodeReader(docShema))
                    main = XmlSchema.Read(r, null);
                foreach (XmlSchemaObject o in main.Items)
                    if (o is XmlSchemaSimpleType && !own.Contains(((XmlSchemaSimpleType)o).Name))
                        schema.Items.Add(o);
            }
            compile();
        }

        /// <summary>
        /// Both constructors end here. GlobalElements, GlobalTypes and post-compile properties such
        /// as ElementSchemaType and AttributeUses are filled only after Compile.
        /// </summary>
        void compile()
        {
            set.Add(schema);
            set.Compile();
        }

        /// <summary>
        /// Сведения об узле схемы; наследники дают свои (ParserWpf).
        /// </summary>
        protected virtual XsdNodeInfo getNodeInfo(object o, string path)
        {
            return new XsdNodeInfo(o, path);
        }

        /// <summary>
        /// Все атрибуты схемы по имени (при повторе имени - первый встреченный).
        /// </summary>
        public Dictionary<string, XmlSchemaAttribute> getMapAtribs()
        {
            // Keys are local names only, so attributes with the same name but different types or
            // namespaces collapse to the first one found. Global elements are walked before global
            // types.
            var map = new Dictionary<string, XmlSchemaAttribute>();
            var seen = new HashSet<XmlSchemaType>();
            foreach (XmlSchemaElement e in set.GlobalElements.Values) walk(e.ElementSchemaType, map, seen);
            foreach (XmlSchemaType t in set.GlobalTypes.Values) walk(t, map, seen);
            return map;
        }

        void walk(XmlSchemaType t, Dictionary<string, XmlSchemaAttribute> map, HashSet<XmlSchemaType> seen)
        {
            XmlSchemaComplexType ct = t as XmlSchemaComplexType;
            // seen is shared across the whole walk and never cleared, so each complex type is
            // expanded once. This also stops recursion on self-referencing types.
            if (ct == null || !seen.Add(ct)) return;
            foreach (XmlSchemaAttribute a in ct.AttributeUses.Values)
                if (!map.ContainsKey(a.QualifiedName.Name)) map.Add(a.QualifiedName.Name, a);
            walkParticle(ct.ContentTypeParticle, map, seen);
        }

        void walkParticle(XmlSchemaParticle p, Dictionary<string, XmlSchemaAttribute> map, HashSet<XmlSchemaType> seen)
        {
            // Sequences, choices and alls are expanded item by item; other particles, such as any,
            // are ignored.
            if (p is XmlSchemaElement) walk(((XmlSchemaElement)p).ElementSchemaType, map, seen);
            else if (p is XmlSchemaGroupBase)
                foreach (XmlSchemaObject o in ((XmlSchemaGroupBase)p).Items)
                    if (o is XmlSchemaParticle) walkParticle((XmlSchemaParticle)o, map, seen);
        }
    }
}
