/*
 * Deserializes XML text into a T by handing it straight to the shared Serializer; nothing is
 * checked or parsed here.
 */
using LorroTia.EvriVia.UtilitiesStandard.Serialization;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022 {
    internal class taxContentFromXMLContentEFiles<T> : IContentExtension<T>
    {


        public T GetContent(string codedContent)
        {
            return Serializer.Deserialize<T>(codedContent);
        }
    }
}
