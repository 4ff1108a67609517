using System.Configuration;
using System.ComponentModel;

namespace Dalronia.Publisher.Configuration
{   
   /// <summary>
   /// XPS Output Settings 
   /// </summary>
   public class XPSOutputSettings : Settings
   {
      internal XPSOutputSettings() : base( "xps-output"  ) {}
      /// <summary>
      /// Builds the group from an existing Settings object s, under the same "xps-output" name as
      /// the parameterless constructor.
      /// </summary>
      internal XPSOutputSettings( Settings s ) : base( "xps-output", s ) {}

      /// <summary>
      /// Gets or sets a value indicating whether to subset fonts in result XPS file
      /// </summary>
      public bool SubsetFonts
      {
         get{ return propertySubsetFonts.GetValue( this ); }
         set{ propertySubsetFonts.SetValue( this, value ); }
      }

      /// <summary>
      /// Gets or sets a value indicating whether to obfuscate fonts 
      /// </summary>
      public bool ObfuscateFonts
      {
         get{ return propertyObfucFonts.GetValue( this ); }
         set{ propertyObfucFonts.SetValue( this, value ); }
      }

      /// <summary>
      /// Every instance shares this descriptor; the value itself is read and written for whichever
      /// instance is passed to GetValue or SetValue.
      /// </summary>
      static readonly Settings.BooleanSettingsProperty propertySubsetFonts = new Settings.BooleanSettingsProperty( 
         "subset-fonts",
         0,
         true 
      )
      {
         DisplayName = "Subset Fonts",
         Description = "Subset Fonts",
         Category    = "PS Output Options"
      };

      static readonly Settings.BooleanSettingsProperty propertyObfucFonts = new Settings.BooleanSettingsProperty( 
         "obfuscate-fonts",
         1,
         true 
      )
      {
         DisplayName = "Obfuscate fonts",
         Description = "Obfuscate font",
         Category    = "XPS Output Options"
      };

      /// <summary>
      /// The order here is the order both Properties and PropertyDescriptors report, and a new
      /// option must be added here as well as declared, or it is not listed.
      /// </summary>
      static readonly Settings.SettingsProperty[] Props = new Settings.SettingsProperty[]
      { 
         propertySubsetFonts, 
         propertyObfucFonts
      };

      internal override Settings.SettingsProperty[] Properties
      {
         get
         {
            return Props;
         }
      }

      /// <summary>
      /// Returns the same array instance as Properties, so the two views can't differ.
      /// </summary>
      internal override Settings.SettingsProperty[] PropertyDescriptors
      {
         get
         {
            return Props;
         }
      }
   }
}
