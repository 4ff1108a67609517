/*
 * Holds the digital-signature and encryption options of the publisher settings tree. Each option
 * is a static descriptor carrying a key, an index and property-grid metadata, and the instance
 * properties read and write through that descriptor with this object. Properties returns the two
 * group descriptors, whose ChildProperties list six options each, while PropertyDescriptors
 * returns all twelve options in one flat array. GetProtectionOptions turns the encryption values
 * into the user and owner passwords, a permission bit mask and a flag saying whether encryption is
 * needed.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using Dalronia;

namespace Dalronia.Publisher.Configuration
{
    public class SecuritySettings : Settings
    {
        /// <summary>
        /// Returns the grouped view of two entries rather than the twelve individual options.
        /// </summary>
        internal override Settings.SettingsProperty[] Properties
        {
            get { return meta; }
        }

        /// <summary>
        /// The certificate path is the only option built on DefaultStringSettingsProperty; the rest
        /// use StringSettingsProperty or BooleanSettingsProperty. Each descriptor's second argument
        /// is its index: 0 to 7 for the string options and 9 to 14 for the flags and groups.
        /// </summary>
        private static readonly DefaultStringSettingsProperty certificatePathProp = new DefaultStringSettingsProperty("certificate-path", 0, null)
        {
            DisplayName = "Certificate Path",
            Description = "Certificate Path",
            Category = "Digital Signature"
        };

        public string CertificatePath
        {
            get
            {
                return certificatePathProp.GetValue(this);
            }
            set
            {
                certificatePathProp.SetValue(this, value);
            }
        }


        /// <summary>
        /// PasswordPropertyTextAttribute(true) tells a PropertyGrid to mask the value while
        /// editing; the user and owner passwords carry the same attribute.
        /// </summary>
        private static readonly StringSettingsProperty certificatePasswordProp = new StringSettingsProperty("certificate-password", 1, null)
        {
            DisplayName = "Certificate Password",
            Description = "Certificate Password",
            Category = "Digital Signature",
            ExtraAttributes = new System.Attribute[] { new System.ComponentModel.PasswordPropertyTextAttribute(true) }
        };

        public string CertificatePassword
        {
            get
            {
                return certificatePasswordProp.GetValue(this);
            }
            set
            {
                certificatePasswordProp.SetValue(this, value);
            }
        }

        private static readonly StringSettingsProperty signerContactInfoProp = new StringSettingsProperty("signer-contact-info", 2, null)
        {
            DisplayName = "Signer Contact Info",
            Description = "Signer Contact Info",
            Category = "Digital Signature"
        };

        public string SignerContactInfo
        {
            get
            {
                return signerContactInfoProp.GetValue(this);
            }
            set
            {
                signerContactInfoProp.SetValue(this, value);
            }
        }

        private static readonly StringSettingsProperty signerLocationProp = new StringSettingsProperty("signer-location", 3, null)
        {
            DisplayName = "Signer Location",
            Description = "Signer Location",
            Category = "Digital Signature"
        };

        public string SignerLocation
        {
            get
            {
                return signerLocationProp.GetValue(this);
            }
            set
            {
                signerLocationProp.SetValue(this, value);
            }
        }

        private static readonly StringSettingsProperty signerNameProp = new StringSettingsProperty("signer-name", 4, null)
        {
            DisplayName = "Signer Name",
            Description = "Signer Name",
            Category = "Digital Signature"
        };

        public string SignerName
        {
            get
            {
                return signerNameProp.GetValue(this);
            }
            set
            {
                signerNameProp.SetValue(this, value);
            }
        }

        private static readonly StringSettingsProperty signingReasonProp = new StringSettingsProperty("signing-reason", 5, null)
        {
            DisplayName = "Signing Reason",
            Description = "Signing Reason",
            Category = "Digital Signature"
        };

        public string SigningReason
        {
            get
            {
                return signingReasonProp.GetValue(this);
            }
            set
            {
                signingReasonProp.SetValue(this, value);
            }
        }

        private static readonly StringSettingsProperty userPasswordProp = new StringSettingsProperty("user-password", 6, null)
        {
            DisplayName = "User Password",
            Description = "User Password",
            Category = "Enryption settings",
            ExtraAttributes = new System.Attribute[] { new System.ComponentModel.PasswordPropertyTextAttribute(true) }
        };

        public string UserPassword
        {
            get
            {
                return userPasswordProp.GetValue(this);
            }
            set
            {
                userPasswordProp.SetValue(this, value);
            }
        }

        private static readonly StringSettingsProperty ownerPasswordProp = new StringSettingsProperty("owner-password", 7, null)
        {
            DisplayName = "Owner Password",
            Description = "Owner Password",
            Category = "Enryption settings",
            ExtraAttributes = new System.Attribute[] { new System.ComponentModel.PasswordPropertyTextAttribute(true) }
        };

        public string OwnerPassword
        {
            get
            {
                return ownerPasswordProp.GetValue(this);
            }
            set
            {
                ownerPasswordProp.SetValue(this, value);
            }
        }


        /// <summary>
        /// Each permission flag is constructed with true, and GetProtectionOptions clears one or
        /// two permission bits for every flag that is false.
        /// </summary>
        private static readonly BooleanSettingsProperty canPrintProp = new BooleanSettingsProperty("can-print", 9, true)
        {
            DisplayName = "Can Print",
            Description = "Can Print",
            Category = "Enryption settings"
        };

        public bool CanPrint
        {
            get
            {
                return canPrintProp.GetValue(this);
            }
            set
            {
                canPrintProp.SetValue(this, value);
            }
        }

        private static readonly BooleanSettingsProperty canModifyProp = new BooleanSettingsProperty("can-modify", 10, true)
        {
            DisplayName = "Can Modify",
            Description = "Can Modify",
            Category = "Enryption settings"
        };

        public bool CanModify
        {
            get
            {
                return canModifyProp.GetValue(this);
            }
            set
            {
                canModifyProp.SetValue(this, value);
            }
        }

        private static readonly BooleanSettingsProperty canExtractProp = new BooleanSettingsProperty("can-extract", 11, true)
        {
            DisplayName = "Can Extract",
            Description = "Can Extract",
            Category = "Enryption settings"
        };

        public bool CanExtract
        {
            get
            {
                return canExtractProp.GetValue(this);
            }
            set
            {
                canExtractProp.SetValue(this, value);
            }
        }

        private static readonly BooleanSettingsProperty canPrintHQProp = new BooleanSettingsProperty("can-print-HQ", 12, true)
        {
            DisplayName = "Can Print HQ",
            Description = "Can Print HQ",
            Category = "Enryption settings"
        };

        public bool CanPrintHQ
        {
            get
            {
                return canPrintHQProp.GetValue(this);
            }
            set
            {
                canPrintHQProp.SetValue(this, value);
            }
        }

        /// <summary>
        /// Group descriptor for the property grid: it lists the six signature options as children
        /// and reports an empty string as its own value through getDefaults. Static fields
        /// initialise in textual order, so each child descriptor has to be declared above this one
        /// or the array would hold nulls.
        /// </summary>
        private static readonly DelegatedStringSettingsProperty digitalSignatureTypedProp = new DelegatedStringSettingsProperty("digital-signature", 13, null)
        {
            DisplayName = "Digital Signature",
            Description = "Set of options configuring digital signatures. Works for PDF & XPS outputs.",
            Category = "General",

            ChildProperties = new Settings.SettingsProperty[]
                {
                    certificatePathProp, 
                    certificatePasswordProp,
                    signerContactInfoProp,
                    signerLocationProp,
                    signerNameProp,
                    signingReasonProp
                },
            Getter = new SettingsGetter<string>(getDefaults)
        };

        /// <summary>
        /// Ignores the settings object it receives, since the group has no value of its own.
        /// </summary>
        private static string getDefaults(Settings settings)
        {
            return string.Empty;
        }

        /// <summary>
        /// Same pattern for the six encryption options, with getDefaults1 supplying the empty
        /// value.
        /// </summary>
        private static readonly DelegatedStringSettingsProperty encryptionTypedProp = new DelegatedStringSettingsProperty("encryption", 14, null)
        {
            DisplayName = "Encryption",
            Description = "Set of options configuring encryption and document permissions. Works for PDF output.",
            Category = "General",

            ChildProperties = new SettingsProperty[]
                {
                    userPasswordProp,
                    ownerPasswordProp,
                    canPrintProp,
                    canModifyProp,
                    canExtractProp,
                    canPrintHQProp
                },
            Getter = new SettingsGetter<string>(getDefaults1)
        };

        private static string getDefaults1(Settings settings)
        {
            return string.Empty;
        }

        /// <summary>
        /// Declared after both groups for the same textual initialisation order; this array backs
        /// Properties.
        /// </summary>
        private static readonly SettingsProperty[] meta = { digitalSignatureTypedProp, encryptionTypedProp };

        /// <summary>
        /// Flat list backing PropertyDescriptors, with the four permission flags in the order HQ
        /// printing, print, modify, extract.
        /// </summary>
        private static readonly SettingsProperty[] properties =
                {
                    certificatePathProp, 
                    certificatePasswordProp,
                    signerContactInfoProp,
                    signerLocationProp,
                    signerNameProp,
                    signingReasonProp,
                    userPasswordProp,
                    ownerPasswordProp,
                    canPrintHQProp,
                    canPrintProp,
                    canModifyProp,
                    canExtractProp
                };

        /// <summary>
        /// Both constructors pass the section name "security", and the second also attaches the
        /// parent settings object.
        /// </summary>
        internal SecuritySettings() : base("security")
        {
        }

        internal SecuritySettings(Settings parentSettings) : base("security", parentSettings)
        {
        }

        internal override Settings.SettingsProperty[] PropertyDescriptors
        {
            get { return properties; }
        }

        /// <summary>
        /// All four outputs are always assigned, and neither password is ever returned as null.
        /// </summary>
        internal void GetProtectionOptions(out string userPassword, out string ownerPassword, out uint permissions, out bool encrypt)
        {
            userPassword = this.UserPassword;
            ownerPassword = this.OwnerPassword;
            // Starts with every bit set except the lowest two, then clears bits with XOR, which
            // only clears because each bit flipped is still set at that point. Example: CanPrint
            // false and every other flag true gives 0xFFFFFFFC ^ 0x4 = 0xFFFFFFF8.
            permissions = 0xFFFFFFFC;
            if (!CanPrint)         permissions ^= 0x4;
            // Turning off extraction clears two bits, 0x10 and 0x200.
            if (!CanExtract)     { permissions ^= 0x10; permissions ^= 0x200; }
            if (!CanModify)        permissions ^= 0x8;
            if (!CanPrintHQ)       permissions ^= 0x800;

            // With only an owner password set, a null user password becomes an empty string; an
            // empty one stays empty.
            if (string.IsNullOrEmpty(userPassword) && !string.IsNullOrEmpty(ownerPassword))
                userPassword = "";

            // A missing owner password is replaced only when something needs protecting, either a
            // user password or any cleared permission bit. The replacement is 32 bytes from
            // RandomNumberGenerator decoded with Encoding.Default. Example: user "abc", no owner
            // password and every flag true gives a random owner password and encrypt true.
            if (string.IsNullOrEmpty(ownerPassword))
            {
                if (!string.IsNullOrEmpty(userPassword) || permissions != 0xFFFFFFFC)
                {
                    byte[] ran = new byte[32];
                    using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
                    {
                        rnd.GetBytes(ran);
                    }
                    ownerPassword = System.Text.Encoding.Default.GetString(ran);
                }
            }

            if (userPassword == null)
                userPassword = "";

            if (ownerPassword == null)
                ownerPassword = "";

            // Encryption is off only when both passwords are empty and no permission was removed.
            // For example, unset passwords and every flag true return encrypt false with two empty
            // strings.
            if (userPassword == "" && ownerPassword == "" && permissions == 0xFFFFFFFC)
            {
                encrypt = false;
                return;
            }

            encrypt = true;
        }
    }
}
