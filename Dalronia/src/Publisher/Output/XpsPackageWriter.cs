/*
 * Writes an XPS package one part at a time, in one of two modes. In ZIP mode the parts go into a
 * package on a stream; in XML mode they become elements inside a single pkg:package document.
 * Callers pair BeginXmlPart with EndPart, or BeginBinaryPart with EndBinaryPart, may call
 * AddRelationship in between, and finish with Close. In ZIP mode each part is buffered in a
 * MemoryStream, passed to the Signer, then copied into the package. Ending any part also writes
 * its relationships as a separate .rels part. The current part lives in shared fields, so each
 * part has to end before the next begins.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Dalronia.Publisher.Configuration;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System;
using Dalronia.Publisher.Output.XPS;
using System.Security.Cryptography;

namespace Dalronia.Publisher.Output
{
    internal class XpsPackageWriter
    {
        /// <summary>
        /// WriteContentTypes writes each pair here as one Default entry and writes no Override
        /// entries, so parts get their type from their extension alone.
        /// </summary>
        public static readonly string[][] ContentTypeDefaults = new[]
        {
            new[] {"rels", "application/vnd.openxmlformats-package.relationships+xml"},
            new[] {"fdseq", "application/vnd.ms-package.xps-fixeddocumentsequence+xml"},
            new[] {"xml", "application/vnd.ms-printing.printticket+xml"},
            new[] {"fdoc", "application/vnd.ms-package.xps-fixeddocument+xml"},
            new[] {"fpage", "application/vnd.ms-package.xps-fixedpage+xml"},
            new[] {"odttf", "application/vnd.ms-package.obfuscated-opentype"},
            new[] {"ttf", "application/vnd.ms-opentype"},
            new[] {"struct", "application/vnd.ms-package.xps-documentstructure+xml"},
            new[] {"jpg", "image/jpeg"},
            new[] {"png", "image/png"},
            new[] {"tif", "image/tiff"},
            new[] {"psdsor", "application/vnd.openxmlformats-package.digital-signature-origin"},
            new[] {"psdsxs", "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml"},
            new[] {"cer", "application/vnd.openxmlformats-package.digital-signature-certificate"},
            new[] {"xaml", "application/xml"},
        };

        private const string PackagePrefix = "pkg";
        private const string PackageNamespace = "http://schemas.microsoft.com/office/2006/xmlPackage";

        /// <summary>
        /// The stream constructor sets package and the writer constructor sets xml. Every method
        /// picks its mode by testing package for null. In ZIP mode, xml is replaced with a fresh
        /// writer for each XML part.
        /// </summary>
        private Dalronia.Compression.Options.ZipPackage package;
        private XmlTextWriter xml;
        private List<string> relationships;
        private string uri;
        private MemoryStream stream;
        private string contentType;
        /// <summary>
        /// Shared by all .rels parts and never reset, so Ids keep rising across the whole package
        /// (rId0, rId1, ...) instead of restarting per part.
        /// </summary>
        private int relationshipId;
        internal readonly XpsSigner Signer = new XpsSigner();

        /// <summary>
        /// CloseBaseStream is false, so the caller's stream stays open after Close. A certificate
        /// is loaded only when sign is true, security is given and it has a certificate path.
        /// </summary>
        public XpsPackageWriter( Stream stream, SecuritySettings security, bool sign )
        {
            package = new Dalronia.Compression.Options.ZipPackage( stream );
            package.CloseBaseStream = false;
            if (sign && security != null && !string.IsNullOrEmpty(security.CertificatePath))
                Signer.SigningCertificate = new XpsSigner.SignerCertificate(security);
        }
        
        /// <summary>
        /// Opens the pkg:package root on the given writer; Close writes its end tag.
        /// </summary>
        public XpsPackageWriter( XmlTextWriter writer, SecuritySettings security, bool sign)
        {
            xml = writer;
            xml.WriteStartElement( PackagePrefix, "package", PackageNamespace );

            if ( sign && security != null && !string.IsNullOrEmpty( security.CertificatePath ) )
                Signer.SigningCertificate = new XpsSigner.SignerCertificate( security );
        }
        
        /// <summary>
        /// Records the part's name and type and starts a fresh relationship list, so
        /// AddRelationship only works after a Begin call. In ZIP mode it opens a deflate-compressed
        /// entry. In XML mode it opens a pkg:part element with name and contentType attributes,
        /// which stays open until the matching End call.
        /// </summary>
        private void StartPart(string uri, string contentType)
        {
            this.uri = uri;
            this.contentType = contentType;

            relationships = new List<string>();
            if( package != null )
            {
                var partName = new Dalronia.Compression.Options.PackagePartName( uri );
                partName.Method = Dalronia.Compression.Options.CompressionMethod.Deflated;
                package.BeginPart( partName );
            }
            else
            {
                xml.WriteStartElement( PackagePrefix, "part", PackageNamespace );
                xml.WriteAttributeString( PackagePrefix,"name", PackageNamespace, uri);
                xml.WriteAttributeString( PackagePrefix,"contentType", PackageNamespace, contentType);
            }
        }
        
        private void AddToSignature( Stream part )
        {
            Signer.AddPackagePart(part, uri, contentType);
        }

        /// <summary>
        /// Used only in ZIP mode. The buffer is rewound twice: once so the signer reads the part
        /// from its start, and again so the whole buffer is copied into the package entry.
        /// </summary>
        private void FlushPart()
        {
            stream.Seek(0, SeekOrigin.Begin);
            AddToSignature( stream );
            stream.Seek(0, SeekOrigin.Begin);
            stream.WriteTo( package );
            stream = null;
            package.EndPart();
        }

        /// <summary>
        /// A part with no relationships gets no .rels part. Otherwise "_rels/" is inserted before
        /// the file name and ".rels" is appended. For example, "/Documents/1/Pages/1.fpage" has a
        /// 7-character file name and becomes "/Documents/1/Pages/_rels/1.fpage.rels". The .rels
        /// part starts with an empty relationship list, so the call to WriteRelationships inside
        /// its own EndPart returns at once.
        /// </summary>
        private void WriteRelationships()
        {
            if( relationships.Count == 0 )
                return;

            var nameLength = System.IO.Path.GetFileName( uri ).Length;
            var relsUri = uri.Insert( uri.Length - nameLength, "_rels/" ) + ".rels";

            // Copied before BeginXmlPart, because StartPart swaps in a new empty list.
            var targets = relationships.ToArray();

            XmlTextWriter writer = BeginXmlPart(relsUri, "application/vnd.openxmlformats-package.relationships+xml");
            writer.WriteStartDocument();
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.Indentation = 0;
            writer.WriteStartElement( "Relationships" );
            writer.WriteAttributeString( "xmlns", "http://schemas.openxmlformats.org/package/2006/relationships" );

            string id;
            string type;
            foreach (string target in targets)
            {
                // Null or empty targets are skipped without using up an Id.
                if (string.IsNullOrEmpty(target))
                    continue;

                id = "rId" + relationshipId.ToString();
                // The type defaults to required-resource. The target's extension selects the
                // document-structure or a signature type instead.
                type = "http://schemas.microsoft.com/xps/2005/06/required-resource";
                if (target.EndsWith(".struct"))
                    type = "http://schemas.microsoft.com/xps/2005/06/documentstructure";
                else if (target.EndsWith(".psdsxs"))
                    type = "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/signature";
                else if (target.EndsWith(".psdsor"))
                    type = "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/origin";
                else if (target.EndsWith(".xaml"))
                    type = "http://schemas.microsoft.com/xps/2005/06/signature-definitions";
                else if (target.EndsWith(".cer"))
                    type = "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/certificate";

                writer.WriteStartElement( "Relationship" );
                writer.WriteAttributeString( "Id", id );
                writer.WriteAttributeString( "Target", target);
                writer.WriteAttributeString( "Type", type);
                writer.WriteEndElement();
                relationshipId++;
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            EndPart();
        }

        /// <summary>
        /// Adds a target to the current part's list, which is written out as a .rels part when that
        /// part ends.
        /// </summary>
        public void AddRelationship( string target )
        {
            relationships.Add( target );
        }

        /// <summary>
        /// Writes the signature parts in a fixed order: the certificate, the signature definitions,
        /// the origin part, then the signature XML. The signature part's name is generated early so
        /// the origin part can point to it before it is written. The certificate relationship is
        /// added while the signature part is open, so it goes into that part's .rels.
        /// </summary>
        public void WriteDigitalSignature()
        {
            if( Signer.SigningCertificate.X509Certificate == null )
                return;

            var certificatePart = "package/services/digital-signature/certificate/" + Signer.SigningCertificate.X509Certificate.SerialNumber + ".cer";
            Stream slot = BeginBinaryPart(certificatePart, "application/vnd.openxmlformats-package.digital-signature-certificate");
            var buffer = Signer.SigningCertificate.X509Certificate.Export( X509ContentType.Cert, Signer.SigningCertificate.CertificatePassword );
            slot.Write(buffer, 0, buffer.Length);
            EndBinaryPart();

            var signaturePart = "package/services/digital-signature/xml-signature/" + Guid.NewGuid().ToString().Replace("-", "") + ".psdsxs";
            XmlTextWriter writer = BeginXmlPart("xmls/xml_1.xaml", "application/xml");
            writer.WriteStartDocument();
            writer.WriteStartElement("SignatureDefinitions");
            writer.WriteAttributeString("xmlns", "http://schemas.microsoft.com/xps/2005/06/signature-definitions");
            writer.WriteStartElement("SignatureDefinition");
            writer.WriteAttributeString("SpotID", Signer.SignatureId);
            writer.WriteAttributeString("SignerName", Signer.SigningCertificate.SignerName);
            writer.WriteStartElement("Intent");
            writer.WriteString(Signer.SigningCertificate.SigningReason);
            writer.WriteEndElement();
            writer.WriteStartElement("SigningLocation");
            writer.WriteString(Signer.SigningCertificate.SignerLocation);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            EndPart();

            // The origin part has no content of its own. It exists to carry the relationship to
            // the signature part, which EndBinaryPart writes to its .rels.
            BeginBinaryPart("package/services/digital-signature/origin.psdsor", "application/vnd.openxmlformats-package.digital-signature-origin");
            AddRelationship("/" + signaturePart);
            EndBinaryPart();
            
            writer = BeginXmlPart(signaturePart, "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml");
            // Signing comes after the other parts are flushed, so in ZIP mode FlushPart has
            // already handed the signer every part written so far.
            Signer.Sign( writer );
           
            AddRelationship("/" + certificatePart);
            EndPart();
        }
        
        /// <summary>
        /// Each entry of ContentTypeDefaults becomes one Default element, and the part itself is
        /// begun with an empty content type. In ZIP mode these bytes are also passed to the signer
        /// on EndPart.
        /// </summary>
        public void WriteContentTypes( string uri)
        {
            XmlTextWriter writer = BeginXmlPart(uri, string.Empty);
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.Indentation = 0;
            writer.WriteStartDocument();
            writer.WriteStartElement( "Types" );
            writer.WriteAttributeString( "xmlns", "http://schemas.openxmlformats.org/package/2006/content-types" );
            foreach ( string[] strings in ContentTypeDefaults )
            {
                writer.WriteStartElement( "Default" );
                writer.WriteAttributeString( "Extension", strings[0] );
                writer.WriteAttributeString( "ContentType", strings[1] );
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            EndPart();
        }

        /// <summary>
        /// Returns a writer placed inside the new part. In ZIP mode it is a new UTF-8 writer over a
        /// new buffer that replaces xml. In XML mode it is the shared document writer, placed
        /// inside a new pkg:xmlData element, so closing it would end the whole document.
        /// </summary>
        public XmlTextWriter BeginXmlPart( string uri, string contentType )
        {
            this.uri = uri;
            if( package != null )
            {
                StartPart( uri, contentType );
                stream = new MemoryStream();
                xml = new XmlTextWriter( stream, Encoding.UTF8 );
            }
            else
            {
                StartPart( uri, contentType );
                xml.WriteStartElement( PackagePrefix, "xmlData", PackageNamespace );
            }
            return xml;
        }
        
        /// <summary>
        /// In ZIP mode the writer is flushed so all XML reaches the buffer before FlushPart copies
        /// it. In XML mode the two end tags close pkg:xmlData and then pkg:part.
        /// </summary>
        public void EndPart()
        {
            if( package != null )
            {
                xml.Flush();
                xml = null;
                FlushPart();
            }
            else
            {
                xml.WriteEndElement();
                xml.WriteEndElement();
            }

            WriteRelationships();
        }

        /// <summary>
        /// Both modes hand back a fresh MemoryStream. In XML mode, compression="store" is added to
        /// pkg:part before pkg:binaryData opens, because attributes have to be written before any
        /// child element.
        /// </summary>
        public Stream BeginBinaryPart( string uri, string contentType )
        {
            if( package != null )
            {
                StartPart( uri, contentType );
                stream = new MemoryStream();
                return stream;
            }

            StartPart( uri, contentType );
            xml.WriteAttributeString( PackagePrefix,"compression", PackageNamespace, "store");
            xml.WriteStartElement( PackagePrefix, "binaryData", PackageNamespace );
            stream = new MemoryStream();
            return stream;
        }
        
        public void EndBinaryPart()
        {
            if( package != null )
            {
                FlushPart();
            }
            else
            {
                // GetBuffer can return more bytes than were written, so only Length bytes are
                // Base64-encoded.
                xml.WriteBase64( stream.GetBuffer(), 0, (int) stream.Length );
                xml.WriteEndElement();
                xml.WriteEndElement();
                stream.Close();
                stream = null;
            }
            WriteRelationships();
        }

        /// <summary>
        /// In ZIP mode closing the package finishes the archive but leaves the caller's stream
        /// open. In XML mode the root end tag is written and the writer flushed, not closed.
        /// </summary>
        public void Close()
        {
            if( package != null )
            {
                package.Close();
            }
            else
            {
                // Close the "Package" XML element
                xml.WriteEndElement();
                xml.Flush();
            }
        }
    }
}
