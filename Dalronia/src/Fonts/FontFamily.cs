using System;

namespace Dalronia.Fonts
{
    /// <summary>
    /// This class represents a font family used by PDFKit Font group.
    /// It can contain all the information required to uniquely identify
    /// a Font Family.
    /// </summary>
    internal class FontFamily : IEquatable<FontFamily>
    {
        private bool isGeneric;

        private FontFlags generic;

        private string name;
        
        /// <summary>
        /// Takes the name of the Font Family as the parameter
        /// </summary>
        public FontFamily(string name) {
            this.name = name;
            isGeneric = false;
            generic = FontFlags.None;
        }

        /// <summary>
        /// Takes the Font Genric as the parameter
        /// </summary>
        public FontFamily(FontFlags generic) {
            this.name = null;
            isGeneric = true;
            this.generic = generic;
        }

        /// <summary>
        /// True if the object is initialized with the Generic type parameter.
        /// </summary>
        public virtual bool IsGeneric {
            get { return isGeneric; }
        }

        /// <summary>
        /// Returns the name of the family.
        /// </summary>
        public virtual string Name {
            get { return name; }
        }

        public virtual FontFlags Generic {
            get { return generic; }
        }

        public virtual bool IsEmbedded {
            get { return false; }
        }

        /// <summary>
        /// Compares to FontFamily objects
        /// </summary>
        public bool Equals(FontFamily other) {
            // A generic family never equals a named one, even when the name is null.
            if (isGeneric) {
                if (!other.IsGeneric) {
                    return false;
                }
                return (generic == other.Generic);
            }
            else {
                if (other.IsGeneric) {
                    return false;
                }
                // Names are compared by ordinal string equality, so differences in case make two
                // families unequal.
                return (name == other.Name);
            }
        }

        /// <summary>
        /// Override the default implementation of Font Name/Generic
        /// as the hash value.
        /// </summary>
        public override int GetHashCode() {
            if (isGeneric) {
                return (int) generic;
            }
            // Name is null for generic families, but that branch returns before reaching this
            // line.
            return Name.GetHashCode();
        }
    }
}
