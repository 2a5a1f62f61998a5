/*
 * Writes a list of Product objects to an XML file, and reads either a list or a single Product
 * back, using XmlSerializer. The two readers catch every exception, return false and set the out
 * value to null. The writer lets its exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace RenroTo.Models
{
    /// <summary>
    /// A class with static functions for serializing to/from xml.
    /// </summary>
    public class CXmlSerializer
    {
        #region properties
        #endregion

        #region methods
        public static void SerializeToXML(List<Product> products, string filePath)
        {
            var xs = new XmlSerializer(typeof(List<Product>));
            TextWriter textWriter = new StreamWriter(filePath);

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps the serializer from adding its
            // default xsi and xsd namespace declarations to the root element.
            ns.Add(String.Empty, String.Empty);
            xs.Serialize(textWriter, products, ns);
            // Close flushes the writer's buffer to the file, so the output can be incomplete
            // without it.
            textWriter.Close();
        }

        /// <summary>
        /// Returns true if file was succsessfully deserialized otherwise false. 
        /// </summary>
        public static bool DeserializeFromXML(out List<Product> products, string filePath)
        {
            // Set before the try so the out parameter is definitely assigned and its runtime type
            // can be handed to the serializer below.
            products = new List<Product>();
            try
            {
                var xs = new XmlSerializer(products.GetType());
                TextReader textReader = new StreamReader(filePath);
                products = (List<Product>)xs.Deserialize(textReader);
                textReader.Close();
            }
            catch (Exception)
            {
                // A missing file and malformed XML both yield null, not an empty list, so callers
                // must check the result before using products.
                products = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deserialize from xml 
        /// </summary>
        /// <returns>Returns true if file was succsessfully deserialized otherwise false.</returns>
        public static bool DeserializeFromXML(out Product product, string filePath)
        {
            try
            {
                var xs = new XmlSerializer(typeof(Product));
                TextReader textReader = new StreamReader(filePath);
                product = (Product)xs.Deserialize(textReader);
                textReader.Close();
            }
            catch (Exception)
            {
                product = null;
                return false;
            }
            return true;
        }
        #endregion
    }
}
