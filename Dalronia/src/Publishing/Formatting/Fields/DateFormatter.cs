/*
 * Rewrites a date string in place with a format string, in a culture taken from the style of the
 * node's parent.
 */
using System;
using Dalronia.Documents.Theme;
using Dalronia.Publishing;

namespace Dalronia.Publishing.Formatting.Fields
{
    class DateFormatter
    {


        /// <summary>
        /// The culture name is the Prefix value of the parent's resolved element style, falling
        /// back to its applied style. Without a node or name, or with a name CreateSpecificCulture
        /// rejects, the invariant culture is used. data stays unchanged when it does not parse as a
        /// date in that culture.
        /// </summary>
        public static  void ApplyDateFormat(ref string data, string format, DocumentElement2 node) 
        {
            string stringLanguages = string.Empty;
            DocumentElement2 fNode;
            if (node != null){
               
                fNode = (DocumentElement2)node.Parent;
                 fNode.ElementStyle.Resolve();
                 stringLanguages = fNode.ElementStyle.Get<string>(Keys.Prefix);
                 if (string.IsNullOrEmpty(stringLanguages) && fNode.AppliedStyle != null)  stringLanguages = fNode.AppliedStyle.Get<string>(Keys.Prefix);
                            

            }
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
            if (!string.IsNullOrEmpty(stringLanguages)){

                try{
                    ci =  System.Globalization.CultureInfo.CreateSpecificCulture(stringLanguages);

                }catch(System.ArgumentException){
                    ci = System.Globalization.CultureInfo.InvariantCulture; 
                }
            }
            if (ci.IsNeutralCulture) ci = System.Globalization.CultureInfo.InvariantCulture;
            // .NET formats write the AM/PM designator as tt, so "h:mm AM/PM" becomes "h:mm tt";
            // only the all-lower and all-upper spellings are replaced.
            if (format != null) {
                format = format.Replace("am/pm", "tt");
                format = format.Replace("AM/PM", "tt");
            }
            
            DateTime result;
            if (!DateTime.TryParse(data, ci, System.Globalization.DateTimeStyles.None, out  result)) {
                return;//not correct date
            }            

            // If the trimmed format is rejected, the date is written in the culture's general
            // format instead.
            try{
                data= result.ToString(format.Trim(), ci);
            } catch(FormatException){
                try{
                    data = result.ToString(ci);
                }catch(FormatException){

                    return;
                }
            }
          
 
        }
    }
}
