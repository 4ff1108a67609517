/*
 * Produces an XML digital signature for an XPS package in Open Packaging Conventions form. Callers
 * pass each package part to AddPackagePart, which digests the part and queues a reference to it.
 * Relationship parts are filtered and canonicalized before digesting; other parts are hashed as
 * raw bytes. Sign then adds the sequence relationships part, writes a package Object whose
 * Manifest lists every queued reference plus a signing time, digests that Object, signs a
 * canonical SignedInfo that points at it, and writes the finished Signature element.
 * SignerCertificate loads the certificate from settings and proves its private key can sign before
 * use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Dalronia.Publisher.Configuration;
using Dalronia.Cryptography;

namespace Dalronia.Publisher.Output.XPS
{
    /// <summary>
    /// Holds per-signature state: one Id, one signing time and the growing reference list. An
    /// instance therefore stands for a single signature, and all AddPackagePart calls must come
    /// before Sign.
    /// </summary>
    internal class XpsSigner
    {
        /// <summary>
        /// Must be set before Sign, which reads its private key to choose the signature method and
        /// produce the signature value.
        /// </summary>
        public XpsSigner.SignerCertificate SigningCertificate { get; set; }
        #region private field

        public const String RsaSha1Algorithm = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
        public const String DsaSha1Algorithm = "http://www.w3.org/2000/09/xmldsig#dsa-sha1";
        public const String CanonicalizationUri = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";
        public const String CanonicalizationWithCommentsUri = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315#WithComments";
        public const String Sha1Uri = "http://www.w3.org/2000/09/xmldsig#sha1";
        public const string XmldsigNamespace = "http://www.w3.org/2000/09/xmldsig#";
        public const string PackageObjectId = "idPackageObject";
        /// <summary>
        /// Replaces the first character of a new GUID with 'f', so the Id always starts with a
        /// letter as an XML ID must. The Signature element and the SignatureTime property's Target
        /// both use this value.
        /// </summary>
        readonly string signatureId = 'f' + Guid.NewGuid().ToString().Substring(1);
        /// <summary>
        /// The single reference that SignedInfo contains. Its DigestValue stays null until Sign has
        /// canonicalized and hashed the package Object, so the parts are covered only indirectly,
        /// through the Manifest inside that Object.
        /// </summary>
        readonly SignatureReference packageObjectReference = new SignatureReference("#idPackageObject", "http://www.w3.org/2000/09/xmldsig#Object", Sha1Uri);

        /// <summary>
        /// Captured when the signer is constructed, not when Sign runs. Because it is a local time,
        /// the K specifier in the written value appends the UTC offset.
        /// </summary>
        readonly DateTime signingTime = DateTime.Now;
        /// <summary>
        /// Filled by AddPackagePart in call order and written into the Manifest in that same order.
        /// Nothing removes entries or checks for duplicate parts.
        /// </summary>
        readonly List<SignatureReference> references = new List<SignatureReference>();

        public const String OpcSignatureNamespace = "http://schemas.openxmlformats.org/package/2006/digital-signature";
        const string c_package_relationships_root_ns = "http://schemas.openxmlformats.org/package/2006/relationships";

        const string opc_prefix = "opc";
        const string xmlns_word = "xmlns";

        /// <summary>
        /// Accepts only the two C14N URIs and throws ApplicationException for any other. A new
        /// instance is returned on every call, because each Transform is loaded with its own input.
        /// </summary>
        private static Transform CreateCanonicalizationTransform(String algorithm)
        {
            switch (algorithm)
            {
                case CanonicalizationUri:
                    return new XmlDsigC14NTransform();
                case CanonicalizationWithCommentsUri:
                    return new XmlDsigC14NWithCommentsTransform();
                default:
                    throw new ApplicationException("Unknown canonicalization method");
            }
        }

        #endregion

        public string SignatureId { get { return signatureId; } }

        #region Build signature

        /// <summary>
        /// Adds a reference for an empty Relationships part at the sequence relationships path, so
        /// that part is always signed. Sign calls this itself, so a caller must not also pass that
        /// part to AddPackagePart.
        /// </summary>
        void WriteSequenceRelationships()
        {
            Stream rels_stream = new MemoryStream();
            XmlTextWriter rels_writer = new XmlTextWriter(rels_stream, new UTF8Encoding());
            rels_writer.WriteElementString("Relationships", c_package_relationships_root_ns, "");
            rels_writer.Flush();

            // The writer leaves the stream at its end. Rewinding is needed so the XML load in
            // ComputeDigest reads the part from its first byte.
            rels_stream.Position = 0;
            AddPackagePart(rels_writer.BaseStream, "_rels/FixedDocSeq.fdseq.rels", "application/vnd.openxmlformats-package.relationships+xml");
        }


        /// <summary>
        /// The reference URI is built as "/" + uri + "?ContentType=" + type. For example, uri
        /// "Documents/1/Pages/1.fpage" and type "application/vnd.ms-package.xps-fixedpage+xml" give
        /// "/Documents/1/Pages/1.fpage?ContentType=application/vnd.ms-package.xps-fixedpage+xml".
        /// The stream must be positioned at the part's start.
        /// </summary>
        public void AddPackagePart(Stream stream, string uri, string type)
        {
            SignatureReference reference = new SignatureReference("/" + uri + "?ContentType=" + type, null, Sha1Uri);
            switch (type)
            {
                // Signature-origin, signature, certificate and empty content types leave both
                // transforms null. These parts are still referenced, but their digest is taken
                // over the raw bytes.
                case "application/vnd.openxmlformats-package.digital-signature-origin":
                case "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml":
                case "application/vnd.openxmlformats-package.digital-signature-certificate":
                case "":
                    break;
                case "application/vnd.openxmlformats-package.relationships+xml":

                    // Relationship parts under the digital-signature folder also get no transforms
                    // and are hashed as raw bytes.
                    if (uri.Contains("package/services/digital-signature"))
                        break;

                    // Each remaining relationship part gets a relationship transform whose
                    // SourceTypes list the relationship Types that survive filtering in
                    // ComputeDigest. The branches below are tried in order, and the first matching
                    // path decides the list.
                    reference.RelationshipTransform = new SignatureReference.SignatureTransform(c_relationshipTransform);
                    if (uri.Contains("FixedDoc.fdoc.rels"))
                    {
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.microsoft.com/xps/2005/06/signature-definitions");
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.microsoft.com/xps/2005/06/restricted-font");
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.microsoft.com/xps/2005/06/documentstructure");
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail");
                    }
                    else if (uri.Contains("FixedDocSeq.fdseq.rels"))
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail");

                    else if (uri.Contains(".fpage.rels"))
                    {
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.microsoft.com/xps/2005/06/required-resource");
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.microsoft.com/xps/2005/06/storyfragments");
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail");
                    }
                    else if (uri == "_rels/.rels")
                    {
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.microsoft.com/xps/2005/06/fixedrepresentation");
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail");
                    }
                    else
                    {
                        reference.RelationshipTransform.SourceTypes.Add("http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail");
                    }

                    // Set together with RelationshipTransform, so relationship parts always take
                    // the filtering and canonicalizing path in ComputeDigest.
                    reference.CanonicalizationTransform = new SignatureReference.SignatureTransform(CanonicalizationUri);
                    break;
            }

            // Runs after the transforms are chosen, because ComputeDigest picks raw or canonical
            // hashing based on whether they are set.
            reference.ComputeDigest(stream);

            references.Add(reference);
        }


        const string c_relationshipTransform = "http://schemas.openxmlformats.org/package/2006/RelationshipTransform";

        #endregion

        #region Signature XML Builder

        /// <summary>
        /// Writes the Object that packageObjectReference points to: a Manifest with all part
        /// references, then a SignatureTime property. Sign calls this twice, once for the digest
        /// and once for the output, so both calls must write the same content. writeNamespace is
        /// true only for the standalone digest copy; there it supplies the xmldsig default
        /// namespace that the enclosing Signature element otherwise provides, keeping the canonical
        /// form the same.
        /// </summary>
        void WritePackageObject(XmlWriter writer, Boolean writeNamespace)
        {
            writer.WriteStartElement("Object");
            writer.WriteAttributeString("Id", PackageObjectId);
            if (writeNamespace)
                writer.WriteAttributeString(xmlns_word, XmldsigNamespace);
            writer.WriteStartElement("Manifest");
            // Declares the opc prefix that SignatureTransform.WriteTransform uses on
            // RelationshipsGroupReference elements nested inside this Manifest.
            writer.WriteAttributeString(xmlns_word + ':' + opc_prefix, OpcSignatureNamespace);
            foreach (SignatureReference reference in references)
            {
                reference.WriteReference(writer);
            }

            writer.WriteEndElement();

            //signature time

            writer.WriteStartElement("SignatureProperties");
            writer.WriteStartElement("SignatureProperty");
            writer.WriteAttributeString("Id", "idSignatureTime");
            // Points the property at the Signature element by its Id.
            writer.WriteAttributeString("Target", '#' + SignatureId);


            writer.WriteStartElement("SignatureTime");
            writer.WriteAttributeString(xmlns_word, OpcSignatureNamespace);

            writer.WriteStartElement("Format");
            writer.WriteString("YYYY-MM-DDThh:mm:ss.sTZD");
            writer.WriteEndElement();

            writer.WriteStartElement("Value");
            // Writes one fractional-second digit, followed by the time zone designator produced by
            // %K.
            writer.WriteString(signingTime.ToString("yyyy-MM-ddTHH:mm:ss.f%K"));
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// Contains exactly one Reference, to the package Object. Its Algorithm attribute comes
        /// from CreateSignatureFormatter, so the declared method matches the key type. As with
        /// WritePackageObject, writeNamespace is true only for the standalone copy that gets
        /// signed.
        /// </summary>
        void WriteSignedInfo(XmlWriter writer, string signatureMethod, Boolean writeNamespace)
        {
            writer.WriteStartElement("SignedInfo");

            if (writeNamespace)
                writer.WriteAttributeString(xmlns_word, XmldsigNamespace);
            writer.WriteStartElement("CanonicalizationMethod");
            writer.WriteAttributeString("Algorithm", CanonicalizationUri);
            writer.WriteEndElement();

            writer.WriteStartElement("SignatureMethod");
            writer.WriteAttributeString("Algorithm", signatureMethod);
            writer.WriteEndElement();

            packageObjectReference.WriteReference(writer);

            writer.WriteEndElement();

            writer.Flush();
        }

        /// <summary>
        /// Chooses DSA-SHA1 or RSA-SHA1 (PKCS#1) from the key's runtime type and reports the
        /// matching URI through signatureMethod. A null key fails both type tests and reaches the
        /// else branch, which throws InvalidOperationException. LoadCertificate relies on that
        /// exception type.
        /// </summary>
        static AsymmetricSignatureFormatter CreateSignatureFormatter(AsymmetricAlgorithm key, out string signatureMethod)
        {
            AsymmetricSignatureFormatter signFormatter;
            if (key is DSA)
            {
                signatureMethod = DsaSha1Algorithm;
                signFormatter = new DSASignatureFormatter(key);
            }
            else if (key is RSA)
            {
                signatureMethod = RsaSha1Algorithm;
                signFormatter = new RSAPKCS1SignatureFormatter(key);
            }
            else
            {
                if (key == null)
                    throw new InvalidOperationException("certificate doesn't contain private key");
                throw new InvalidOperationException("unsupported private key format");
            }

            signFormatter.SetKey(key);
            return signFormatter;
        }

        /// <summary>
        /// The order matters. The relationships reference must be queued before the Object is
        /// written, the Object digest must be stored before SignedInfo is written, and SignedInfo
        /// must be hashed before the output is written. Calling Sign twice on one instance queues a
        /// second sequence relationships reference.
        /// </summary>
        public void Sign(XmlTextWriter writer)
        {
            WriteSequenceRelationships();

            //first of all, write the signed object, to obtain the hash
            MemoryStream objectStream = new MemoryStream();
            XmlTextWriter substream = new XmlTextWriter(objectStream, Encoding.UTF8);

            // The standalone Object is written with an explicit namespace so that its canonical
            // bytes equal those of the nested copy written later.
            WritePackageObject(substream, true);
            objectStream.Flush();

            //seek to the beginning to calculate the digest
            objectStream.Seek(0, System.IO.SeekOrigin.Begin);

            Transform transformWrite = CreateCanonicalizationTransform(CanonicalizationUri);

            transformWrite.LoadInput(objectStream);

            // Fills the one reference that SignedInfo will carry; without it, the DigestValue
            // element would be written empty.
            packageObjectReference.DigestValue = transformWrite.GetDigestedOutput(System.Security.Cryptography.SHA1.Create());

            //get the certificate's private key			
            string signatureMethod;
            AsymmetricSignatureFormatter signatureFormatter = CreateSignatureFormatter(SigningCertificate.X509Certificate.PrivateKey, out signatureMethod);

            MemoryStream signedInfoStream = new MemoryStream();
            XmlTextWriter signedInfoWriter = new XmlTextWriter(signedInfoStream, Encoding.UTF8);
            // The SignedInfo written here already contains the Object digest computed above, so
            // the signature covers the Manifest transitively.
            WriteSignedInfo(signedInfoWriter, signatureMethod, true);
            signedInfoStream.Flush();

            //seek to the beginning to calculate the signature
            signedInfoStream.Seek(0, System.IO.SeekOrigin.Begin);

            // A fresh transform is needed, because the previous one was already loaded with the
            // Object stream.
            transformWrite = CreateCanonicalizationTransform(CanonicalizationUri);

            transformWrite.LoadInput(signedInfoStream);
            SHA1 sha1 = SHA1.Create();
            sha1.Initialize();
            // The hash is taken over the canonical SignedInfo bytes, not the raw writer output.
            // CreateSignature then signs that hash with the certificate's private key.
            sha1.ComputeHash(transformWrite.GetOutput() as Stream);
            byte[] signatureValue = signatureFormatter.CreateSignature(sha1);

            // Writes the XML declaration with standalone="yes" before the Signature element.
            writer.WriteStartDocument(true);


            writer.WriteStartElement("Signature");
            writer.WriteAttributeString("Id", SignatureId);
            writer.WriteAttributeString("xmlns", XmldsigNamespace);
            // Written again without its own namespace attribute, because the Signature element
            // above declares the xmldsig default namespace.
            WriteSignedInfo(writer, signatureMethod, false);

            writer.WriteStartElement("SignatureValue");
            writer.WriteBase64(signatureValue, 0, signatureValue.Length);
            writer.WriteEndElement();

            WritePackageObject(writer, false);

            writer.WriteEndElement();

            writer.Flush();



        }

        #endregion

        /// <summary>
        /// One Reference entry: a URI, an optional Type, a digest method, optional transforms and
        /// the computed digest. WriteReference emits the relationship transform before
        /// canonicalization, the same order in which ComputeDigest applies them.
        /// </summary>
        class SignatureReference
        {
            public const string SignatureDefinitionsUri = "http://schemas.microsoft.com/xps/2005/06/signature-definitions";
            public const string RestrictedFontUri = "http://schemas.microsoft.com/xps/2005/06/restricted-font";
            public const string DocumentStructureUri = "http://schemas.microsoft.com/xps/2005/06/documentstructure";
            public const string ThumbnailRelationshipUri = "http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail";
            public const string RequiredResourceUri = "http://schemas.microsoft.com/xps/2005/06/required-resource";
            public const string StoryFragmentsUri = "http://schemas.microsoft.com/xps/2005/06/storyfragments";
            public const string FixedRepresentationUri = "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation";

            private readonly string uri;

            private readonly string type;
            private readonly string digestMethod;


            public SignatureTransform RelationshipTransform { get; set; }
            public SignatureTransform CanonicalizationTransform { get; set; }

            #region Reference Xml Builder
            public byte[] DigestValue { get; set; }

            public SignatureReference(string uri, string type, String digestMethod)
            {
                this.uri = uri;
                this.type = type;
                this.digestMethod = digestMethod;
                this.RelationshipTransform = null;
                this.CanonicalizationTransform = null;
            }

            /// <summary>
            /// Type and URI attributes are omitted when null. When DigestValue has not been
            /// computed, an empty DigestValue element is written.
            /// </summary>
            public void WriteReference(XmlWriter writer)
            {
                writer.WriteStartElement("Reference");

                if (type != null)
                    writer.WriteAttributeString("Type", type);

                if (uri != null)
                    writer.WriteAttributeString("URI", uri);



                // The Transforms element appears only when at least one transform is set, so
                // raw-hashed parts have none.
                if (RelationshipTransform != null || CanonicalizationTransform != null)
                {
                    writer.WriteStartElement("Transforms");
                    if (RelationshipTransform != null)
                        RelationshipTransform.WriteTransform(writer);
                    if (CanonicalizationTransform != null)
                        CanonicalizationTransform.WriteTransform(writer);
                    writer.WriteEndElement();
                }

                writer.WriteStartElement("DigestMethod");
                writer.WriteAttributeString("Algorithm", digestMethod);
                writer.WriteEndElement();

                writer.WriteStartElement("DigestValue");
                if (DigestValue != null)
                    writer.WriteBase64(DigestValue, 0, DigestValue.Length);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            /// <summary>
            /// With a canonicalization transform, the stream is parsed as XML, its relationships
            /// are optionally filtered and sorted, and the canonical form is hashed. Without one,
            /// the stream's bytes are hashed as they are. Parse errors are rethrown as
            /// ApplicationException with the XmlException message appended.
            /// </summary>
            public void ComputeDigest(Stream stream)
            {
                bool b1 = CanonicalizationTransform != null;
                if (b1)
                {
                    try
                    {
                        XmlDocument Doc = new XmlDocument();
                        // A null resolver keeps the load from fetching external resources the part
                        // might reference.
                        Doc.XmlResolver = null;

                        Doc.Load(stream);

                        if (Doc.DocumentElement == null)
                        {
                            throw new XmlException("Incorrect XML package");
                        }

                        if ((RelationshipTransform != null) && (CanonicalizationTransform != null))
                        {
                            // Kept relationships are sorted by Id using ordinal comparison. For
                            // example, Ids "R2", "R10" and "R1" come out as "R1", "R10", "R2". Two
                            // kept relationships with the same Id make Add throw
                            // ArgumentException, which is not caught here.
                            SortedDictionary<string, XmlNode> sortedRelationships = new SortedDictionary<string, XmlNode>(StringComparer.Ordinal);
                            foreach (XmlNode node in Doc.DocumentElement.ChildNodes)
                            {
                                bool flag1 = false;

                                var attribute = node.Attributes["Type"];
                                // A child without a Type attribute ends the scan, so only
                                // relationships before it are considered.
                                if (attribute == null)
                                    break;
                                string value = attribute.InnerText;
                                if (value == null)
                                    break;

                                foreach (string s in RelationshipTransform.SourceTypes)
                                {
                                    if (value == s) flag1 = true;
                                }
                                // A Type outside the allowed source types skips only that entry;
                                // relationships after it are still considered.
                                if (!flag1)
                                    continue;

                                sortedRelationships.Add(((XmlElement)node).GetAttribute("Id"), node.Clone());
                            }

                            // The root element keeps its own namespace, while its children are
                            // replaced by the sorted, filtered set.
                            Doc.DocumentElement.RemoveAll();
                            foreach (XmlNode node in sortedRelationships.Values)
                            {
                                // Each kept relationship gets a TargetMode attribute set to
                                // "Internal" before it is re-added to the emptied root.
                                XmlAttribute modeAttr = (node as XmlNode).Attributes.Append(Doc.CreateAttribute("TargetMode"));
                                modeAttr.Value = "Internal";
                                ((XmlNode)node).Attributes.Append(modeAttr);
                                Doc.DocumentElement.AppendChild((XmlNode)node);
                            }
                        }

                        if (CanonicalizationTransform != null)
                        {
                            // Always CanonicalizationUri for references built by AddPackagePart.
                            // The transform canonicalizes the modified document, and the digest is
                            // taken over that output.
                            Transform transforms = CreateCanonicalizationTransform(CanonicalizationTransform.Algorithm);
                            transforms.LoadInput(Doc);
                            transforms.Context = Doc.DocumentElement;
                            DigestValue = transforms.GetDigestedOutput(HashAlgorithm.Create(Sha1Uri));
                        }
                    }
                    catch (XmlException e)
                    {
                        throw new ApplicationException("Bad XML package:" + e.Message);
                    }
                }
                else
                {
                    // Uses the digest algorithm named by Sha1Uri over the part's remaining bytes,
                    // starting from the stream's current position.
                    HashAlgorithm hashAlgorithm = HashAlgorithm.Create(Sha1Uri);
                    hashAlgorithm.Initialize();
                    DigestValue = hashAlgorithm.ComputeHash(stream);
                }
            }

            /// <summary>
            /// One Transform element. SourceTypes is used only by the relationship transform, where
            /// each entry becomes a RelationshipsGroupReference and, in ComputeDigest, one
            /// relationship Type that is allowed through.
            /// </summary>
            public class SignatureTransform
            {
                public String Algorithm { get; private set; }
                public List<String> SourceTypes { get; private set; }


                public SignatureTransform(string algorithm)
                {
                    Algorithm = algorithm;
                    SourceTypes = new List<String>();
                }

                #region Transforms Builder
                public void WriteTransform(XmlWriter writer)
                {
                    writer.WriteStartElement("Transform");
                    writer.WriteAttributeString("Algorithm", Algorithm);
                    foreach (string s in SourceTypes)
                    {
                        // The opc prefix is written as part of the name and resolves through the
                        // xmlns:opc declaration on the enclosing Manifest.
                        writer.WriteStartElement("opc:RelationshipsGroupReference");
                        writer.WriteAttributeString("SourceType", s);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Signer details and the certificate taken from SecuritySettings. The constructor loads
        /// the certificate at once, so a successfully built instance has passed the private-key
        /// check in LoadCertificate.
        /// </summary>
        public class SignerCertificate
        {
            #region PUBLIC_METHODS
            public SignerCertificate(SecuritySettings security)
            {
                    SignerContactInfo = security.SignerContactInfo;
                    SignerLocation = security.SignerLocation;
                    SignerName = security.SignerName;
                    SigningReason = security.SigningReason;

                    LoadCertificate(security.CertificatePath, security.CertificatePassword);

            }
            /// <summary>
            /// True when an X509Certificate has been assigned. A failing load sets nothing when the
            /// certificate cannot be opened.
            /// </summary>
            public bool HasCertificate()
            {
                return !(X509Certificate == null);
            }
            #endregion

            #region PUBLIC_PROPERTIES

            public string CertificatePath { get; private set; }
            /// <summary> Get certificate password.</summary>
            public string CertificatePassword { get { return password.ToString(); } }
            /// <summary> Load  certificate.
            /// <para> Throws a CryptographicException if the certificate can't be loaded and an ApplicationException if its private key can't be used for signing. </para></summary>
            /// <param name = "certificatePath"> Path to file with certificate.</param>        
            /// <param name = "certificatePassword"> Certificate password.</param>        
            public void LoadCertificate(string certificatePath, string certificatePassword)
            {

                try
                {
                    // Assigned before the private-key check below. If that check fails, this
                    // property holds the new certificate while CertificatePath and the password
                    // keep their earlier values.
                    X509Certificate = new X509Certificate2(certificatePath, certificatePassword);

                }
                catch (CryptographicException ex)
                {
                    throw new CryptographicException(
                        "An error with the certificate occurs. Possible reasons:" +
                        "1.the certificate's password is incorrect;" +
                        "2.the certificate is invalid;" +
                        "3.the certificate file does not exist or unavailable.", ex);
                }

                // TransformFinalBlock with a count of zero finalizes the hash over empty input,
                // giving the trial signature below a complete Hash value.
                HashAlgorithm h = SHA1.Create();
                h.Initialize();
                h.TransformFinalBlock(new byte[1], 0, 0);

                try
                {
                    string signatureMethod;
                    // A trial signature proves the key is present and of a supported type. A
                    // missing or unsupported key raises InvalidOperationException from
                    // CreateSignatureFormatter, which is rethrown as ApplicationException prefixed
                    // with the certificate file name.
                    XpsSigner.CreateSignatureFormatter(X509Certificate.PrivateKey, out signatureMethod).CreateSignature(h);
                }
                catch (InvalidOperationException ex)
                {
                    throw new ApplicationException(Path.GetFileName(certificatePath) + ": " + ex.Message, ex);
                }
                // Reached only after both the load and the trial signature succeed.
                CertificatePath = certificatePath;
                password = new PasswordHolder(certificatePassword);
            }

            private PasswordHolder password;
            public String SignerContactInfo { get; private set; }
            public String SignerLocation { get; private set; }
            public String SignerName { get; private set; }
            public String SigningReason { get; private set; }

            public X509Certificate2 X509Certificate { get; private set; }
            #endregion

        }
    }
}
