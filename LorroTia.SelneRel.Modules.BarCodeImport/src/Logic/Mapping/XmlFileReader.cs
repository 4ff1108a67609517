using System;
using System.IO;
using System.Xml.Serialization;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    /// <summary>
    /// Reads the XML text of the barcodes into its data structure.
    /// </summary>
    /// <typeparam name="T">The XML root class.</typeparam>
    public class XmlFileReader<T> where T : class
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(XmlFileReader<T>));

        /// <summary>
        /// Deserializes the text; text that is not this kind of document is refused.
        /// </summary>
        public T Read(string data)
        {
            try
            {
                using (var reader = new StringReader(data))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is ArgumentNullException)
            {
                Logger.Error("Cannot read the barcode data as " + typeof(T).FullName, ex);
                throw new TaxBarcodeImportException(Resources.MsgCannotReadVersion, ex);
            }
        }
    }
}
