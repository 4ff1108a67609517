using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using System;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2017
{
   [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
   [SerializableAttribute()]
   [DebuggerStepThroughAttribute()]
   [DesignerCategoryAttribute("code")]
   [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/5")]
   [XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/5", IsNullable=false)]
   public partial class NewDataSet
   {
      #region fields

      private object[] itemsField;

      #endregion

      [XmlElementAttribute("bookedWritedown", typeof(bookedWritedown))]
      [XmlElementAttribute("costOfProduction", typeof(costOfProduction))]
      [XmlElementAttribute("declarationValue", typeof(declarationValue))]
      [XmlElementAttribute("revenueExtension", typeof(revenueExtension))]
      [XmlElementAttribute("underevaluation", typeof(underevaluation))]
      [XmlElementAttribute("valueBeforeWritedown", typeof(valueBeforeWritedown))]
      [XmlElementAttribute("valueFiscalYearEnd", typeof(valueFiscalYearEnd))]
      [XmlElementAttribute("valueFiscalYearStart", typeof(valueFiscalYearStart))]
      public object[] Items
      {
         get
         {
            return this.itemsField;
         }
         set
         {
            this.itemsField = value;
         }
      }
   }
}
