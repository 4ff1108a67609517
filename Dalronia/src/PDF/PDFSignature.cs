/*
 * Builds a PDF signature form field and its signature dictionary, writes them through a
 * PdfContentWriter, and afterwards patches the output so it holds a CMS signature over the bytes
 * outside a reserved gap. The constructor sets up one field whose value is the signature
 * dictionary, and SignatureSettings pushes signer details, position and certificate into that
 * field. When the writer saves the field, WriteField hooks WriteSignatureDictionary, which
 * reserves blank space for /Contents and the last /ByteRange number and records their offsets in
 * shared fields. WriteSignedContents must run after the whole document is written: it fills in the
 * final length, hashes the bytes from the gap onward (minus the gap) into the running SHA1 digest
 * and overwrites the gap with the hex signature.
 */
using Dalronia.Publisher.Output;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalronia.Cryptography;

namespace Dalronia.PDF
{
	internal class PdfSignature
	{
		private readonly PdfSignature.SignatureForm form;
		private readonly PdfSignature.SignatureField field;
		/// <summary>
		/// Running digest fed by HashData and finalized by ComputeDigest; the CMS signature is
		/// computed over its final hash value.
		/// </summary>
		private readonly SHA1 digest;
		private PdfSignature.SignatureSettings settings;
		/// <summary>
		/// lengthOffset and lengthPadding locate the blank run reserved for the fourth /ByteRange
		/// number; set in WriteSignatureDictionary and used by WriteSignedContents.
		/// </summary>
		private int lengthOffset;
		private int lengthPadding;
		/// <summary>
		/// contentsOffset is the absolute offset where the /Contents entry begins, and
		/// contentsLength is the full size of "/Contents &lt;hex&gt;" including brackets; both are
		/// set while writing the signature dictionary.
		/// </summary>
		private int contentsOffset;
		private int contentsLength;
		/// <summary>
		/// Builds the single field, its signature dictionary and a DocMDP reference, then creates
		/// settings last; the settings constructor assigns Parent, which copies its zero-sized
		/// default Position into field.Rect.
		/// </summary>
		public PdfSignature()
		{
			this.form = new PdfSignature.SignatureForm();
			this.form.SigFlags = 3;
			this.form.Fields = new List<PdfSignature.SignatureField>(1);
			this.field = new PdfSignature.SignatureField(this);
			PdfSignature.SignatureDictionary dictionary = new PdfSignature.SignatureDictionary(this.field);
			PdfSignature.SignatureReference reference = new PdfSignature.SignatureReference();
			PdfSignature.TransformParameters parameters = new PdfSignature.TransformParameters();
			parameters.Type = "/TransformParams";
			parameters.PermittedChanges = 1;
			reference.Type = "/SigRef";
			reference.TransformMethod = PdfSignature.TransformMethod2.DocMDP;
			reference.TransformParams = parameters;
			reference.DigestMethod = PdfSignature.DigestMethod2.MD5;
			dictionary.Type = "/Sig";
			dictionary.Filter = "/Adobe.PPKMS";
			dictionary.SubFilter = "/adbe.pkcs7.sha1";
			// Overrides the MinValue default from the dictionary constructor, so /M is written.
			dictionary.SigningTime = DateTime.Now;
			dictionary.Reference = reference;
			this.field.FieldType = "/Sig";
			// The list is still empty here, so the name is always Signature1.
			this.field.FieldName = "Signature" + (this.form.Fields.Count + 1);
			this.field.Type = "/Annot";
			this.field.Subtype = "/Widget";
			this.field.Flags = 132;
			this.field.Value = dictionary;
			this.form.Fields.Add(this.field);
			this.digest = SHA1.Create();
			this.digest.Initialize();
			this.settings = new PdfSignature.SignatureSettings(this);
		}
		/// <summary>
		/// Finalizes the given hash with an empty block and signs its hash value as embedded CMS
		/// content; the result is the DER encoding of the SignedCms. Used both for the trial size
		/// in SignatureLength and for the real signature in ComputeDigest.
		/// </summary>
		private static byte[] CreateSignature(X509Certificate2 certificate, HashAlgorithm hash)
		{
			hash.TransformFinalBlock(new byte[0], 0, 0);
			ContentInfo contentInfo = new ContentInfo(hash.Hash);
			SignedCms signedCms = new SignedCms(contentInfo);
			CmsSigner signer = new CmsSigner(certificate);
			signedCms.ComputeSignature(signer);
			AsnEncodedData encoded = new AsnEncodedData(signedCms.Encode());
			return encoded.RawData;
		}
		/// <summary>
		/// Writes /AcroForm into the writer's current dictionary and subscribes WriteField on each
		/// field's indirect object, so the field body is emitted when the writer saves that object;
		/// the array itself holds only references.
		/// </summary>
		public void WriteAcroForm(PdfContentWriter writer)
		{
			writer.CurrentDictionary.BeginDictionaryEntry("/AcroForm");
			writer.CurrentDictionary.AddNumber("/SigFlags", this.form.SigFlags);
			writer.CurrentDictionary.BeginArrayEntry("/Fields");
			int count = this.form.Fields.Count;
			for (int i = 0; i < count; i++)
			{
				writer.GetIndirect(this.form.Fields[i]).Saving += new ObjectWriteHandler(PdfSignature.SignatureField.WriteField);
				writer.CurrentArray.AddReference(this.form.Fields[i]);
			}
			writer.CurrentArray.Close();
			writer.CurrentDictionary.Close();
		}
		/// <summary>
		/// Requests the indirect object for the first field's signature dictionary with the same
		/// call WriteField makes for its /V entry.
		/// </summary>
		public void WritePerms(PdfContentWriter writer)
		{
			writer.CurrentDictionary.BeginDictionaryEntry("/Perms");
			writer.CurrentDictionary.AddReference("/DocMDP", writer.GetIndirect(this.form.Fields[0].Value, true));
			writer.CurrentDictionary.Close();
		}
		/// <summary>
		/// Returns the field's indirect object with WriteField subscribed, so the field body is
		/// written when the writer saves it.
		/// </summary>
		public PDFIndirect CreateFieldReference(PdfContentWriter writer)
		{
			PDFIndirect reference = writer.GetIndirect(this.field);
			reference.Saving += new ObjectWriteHandler(PdfSignature.SignatureField.WriteField);
			return reference;
		}
		/// <summary>
		/// Needs the full document already in the stream and the offsets recorded by
		/// WriteSignatureDictionary; ByteRange is null before that.
		/// </summary>
		public void WriteSignedContents(OutputStream stream)
		{
			// AutoFlush matters: each Write must reach the stream before the next Seek moves its
			// position.
			StreamWriter streamWriter = new StreamWriter(stream)
			{
				AutoFlush = true
			};
			// The last range runs from the end of the gap to the end of the file: with
			// contentsOffset 5000, contentsLength 3012 and a 9000-byte stream it is 9000 - 5000 -
			// 3012 = 988.
			this.field.Value.ByteRange[3] = (int)stream.Length - this.contentsOffset - this.contentsLength;
			stream.Seek((long)this.lengthOffset, SeekOrigin.Begin);
			string length = this.field.Value.ByteRange[3].ToString();
			// A leading space, the digits and the padding fill exactly lengthPadding bytes, e.g. "
			// 988" plus six spaces; up to nine digits fit in the ten reserved.
			streamWriter.Write(' ');
			streamWriter.Write(length);
			for (int i = 0; i < this.lengthPadding - 1 - length.Length; i++)
			{
				streamWriter.Write(' ');
			}
			int streamLength = (int)stream.Length;
			int prefixLength = "/Contents".Length + 1;
			stream.Seek((long)this.contentsOffset, SeekOrigin.Begin);
			// The gap was written as spaces; its key is only put in now, so the hashed prefix
			// reads "/Contents ".
			streamWriter.Write("/Contents" + ' ');
			// The buffer holds the ten-byte prefix followed by everything after the gap; with the
			// numbers above that is 10 + 988 = 998 bytes. Bytes before contentsOffset are not read
			// here and reach the digest only through HashData.
			byte[] data = new byte[streamLength - this.contentsOffset - this.contentsLength + prefixLength];
			stream.Seek((long)this.contentsOffset, SeekOrigin.Begin);
			stream.Read(data, 0, prefixLength);
			stream.Seek((long)(this.contentsOffset + this.contentsLength), SeekOrigin.Begin);
			stream.Read(data, prefixLength, streamLength - this.contentsLength - this.contentsOffset);
			this.HashData(data, 0, data.Length);
			// Seek back so the hex signature overwrites the gap starting at its key.
			stream.Seek((long)this.contentsOffset, SeekOrigin.Begin);
			// ComputeDigest finalizes the running digest, so every HashData call must come before
			// this point.
			this.field.Value.Contents = this.ComputeDigest();
			StringBuilder builder = new StringBuilder();
			builder.Append("/Contents");
			builder.Append(" <");
			for (int j = 0; j < this.field.Value.Contents.Length; j++)
			{
				builder.Append(this.field.Value.Contents[j].ToString("X2"));
			}
			// A signature shorter than the space reserved is padded with zeros to fill it.
			builder.Append('0', this.contentsLength - builder.Length - 1);
			builder.Append(">");
			streamWriter.Write(builder.ToString());
		}
		/// <summary>
		/// Signs an empty SHA1 hash with the current certificate to measure the encoded CMS size,
		/// so Settings.Certificate must be loaded first.
		/// </summary>
		public int SignatureLength
		{
			get
			{
				// A DSA signature's length varies from one signing to the next, so room is left for
				// a few more bytes than this trial signature takes.
				return PdfSignature.CreateSignature(this.settings.Certificate, SHA1.Create()).Length + 8;
			}
		}
		/// <summary>
		/// Feeds bytes into the running digest without requesting an output copy.
		/// </summary>
		public void HashData(byte[] data, int offset, int count)
		{
			this.digest.TransformBlock(data, offset, count, null, 0);
		}
		public byte[] ComputeDigest()
		{
			return PdfSignature.CreateSignature(this.settings.Certificate, this.digest);
		}
		public PageView DocumentOutput
		{
			get;
			set;
		}
		/// <summary>
		/// Assigning settings re-parents them, which copies their non-null values onto this
		/// signature's field.
		/// </summary>
		public PdfSignature.SignatureSettings Settings
		{
			get
			{
				return this.settings;
			}
			set
			{
				this.settings = value;
				this.settings.Parent = this;
			}
		}
		public void SetSignatureData(PdfContentWriter writer, object data)
		{
			this.field.Value.Reference.Data = writer.GetIndirect(data);
		}
		/// <summary>
		/// Position defaults to a zero rectangle, so this normally depends on whether a certificate
		/// has been loaded.
		/// </summary>
		public bool HasSignature
		{
			get
			{
				return this.settings.Certificate != null && this.settings.Position != null;
			}
		}
		/// <summary>
		/// Holds signer details and the certificate; each setter copies the values into the
		/// parent's field through UpdateSignatureField.
		/// </summary>
		public class SignatureSettings
		{
			private string contactInfo;
			private string location;
			private string signerName;
			private string reason;
			private BoundingRect position;
			private PdfSignature parent;
			private PasswordHolder password = new PasswordHolder(string.Empty);
			public SignatureSettings()
			{
				this.Position = new BoundingRect(0.0, 0.0, 0.0, 0.0);
				this.CertificationLevel = PdfSignature.CertificationType.DocMDP;
			}
			public SignatureSettings(PdfSignature owner) : this()
			{
				this.Parent = owner;
			}
			public string CertificatePath
			{
				get;
				private set;
			}
			public string CertificatePassword
			{
				get
				{
					return this.password.ToString();
				}
			}
			/// <summary>
			/// Chooses a formatter by key type; a null key fails both type tests and gets its own
			/// message, and any other key type is reported as unsupported. LoadCertificate turns
			/// these exceptions into an ApplicationException.
			/// </summary>
			private static AsymmetricSignatureFormatter CreateSignatureFormatter(AsymmetricAlgorithm key)
			{
				AsymmetricSignatureFormatter asymmetricSignatureFormatter;
				if (key is DSA)
				{
					asymmetricSignatureFormatter = new DSASignatureFormatter(key);
				}
				else if (key is RSA)
				{
					asymmetricSignatureFormatter = new RSAPKCS1SignatureFormatter(key);
				}
				else
				{
					if (key == null)
					{
						throw new InvalidOperationException("certificate doesn't contain private key");
					}
					throw new InvalidOperationException("unsupported private key format");
				}
				asymmetricSignatureFormatter.SetKey(key);
				return asymmetricSignatureFormatter;
			}
			/// <summary>
			/// Loads the certificate, then proves it can sign by trial-signing an empty SHA1 hash;
			/// returns true or throws. Certificate is assigned before the trial, so after a trial
			/// failure it holds the new certificate while CertificatePath and the password keep
			/// their earlier values.
			/// </summary>
			public bool LoadCertificate(string path, string password)
			{
				HashAlgorithm hashAlgorithm = SHA1.Create();
				hashAlgorithm.Initialize();
				// Count is zero, so this finalizes the hash over empty input; the one-byte array
				// is not read.
				hashAlgorithm.TransformFinalBlock(new byte[1], 0, 0);
				try
				{
					this.Certificate = new X509Certificate2(path, password);
				}
				catch (CryptographicException ex)
				{
					throw new CryptographicException("An error with the certificate occurs. Possible reasons:1.the certificate's password is incorrect;2.the certificate is invalid;3.the certificate file does not exist or unavailable.", ex);
				}
				try
				{
					PdfSignature.SignatureSettings.CreateSignatureFormatter(this.Certificate.PrivateKey).CreateSignature(hashAlgorithm);
				}
				catch (InvalidOperationException ex2)
				{
					// Prefixes the file name, e.g. "signer.pfx: unsupported private key format".
					throw new ApplicationException(Path.GetFileName(path) + ": " + ex2.Message, ex2);
				}
				this.CertificatePath = path;
				this.password = new PasswordHolder(password);
				return true;
			}
			public string SignerContactInfo
			{
				get
				{
					return this.contactInfo;
				}
				set
				{
					this.contactInfo = value;
					this.UpdateSignatureField();
				}
			}
			public string SignerLocation
			{
				get
				{
					return this.location;
				}
				set
				{
					this.location = value;
					this.UpdateSignatureField();
				}
			}
			public string SignerName
			{
				get
				{
					return this.signerName;
				}
				set
				{
					this.signerName = value;
					this.UpdateSignatureField();
				}
			}
			public string SigningReason
			{
				get
				{
					return this.reason;
				}
				set
				{
					this.reason = value;
					this.UpdateSignatureField();
				}
			}
			public BoundingRect Position
			{
				get
				{
					return this.position;
				}
				set
				{
					this.position = value;
					this.UpdateSignatureField();
				}
			}
			public PdfSignature Parent
			{
				get
				{
					return this.parent;
				}
				set
				{
					this.parent = value;
					this.UpdateSignatureField();
				}
			}
			public PdfSignature.CertificationType CertificationLevel
			{
				get;
				set;
			}
			public X509Certificate2 Certificate
			{
				get;
				private set;
			}
			/// <summary>
			/// Copies only non-null values, so setting a property to null leaves the field's
			/// earlier value in place; without a parent nothing is copied until Parent is set.
			/// </summary>
			private void UpdateSignatureField()
			{
				if (this.parent == null)
				{
					return;
				}
				if (this.contactInfo != null)
				{
					this.parent.field.Value.ContactInfo = this.contactInfo;
				}
				if (this.location != null)
				{
					this.parent.field.Value.Location = this.location;
				}
				if (this.signerName != null)
				{
					this.parent.field.Value.Name = this.signerName;
				}
				if (this.reason != null)
				{
					this.parent.field.Value.Reason = this.reason;
				}
				if (this.position != null)
				{
					this.parent.field.Rect = this.position;
				}
			}
		}
		private class SignatureForm
		{
			public List<PdfSignature.SignatureField> Fields
			{
				get;
				set;
			}
			public int SigFlags
			{
				get;
				set;
			}
		}
		private class SignatureField
		{
			public readonly PdfSignature owner;
			public SignatureField(PdfSignature owner)
			{
				this.owner = owner;
			}
			public string FieldType
			{
				get;
				set;
			}
			public string FieldName
			{
				get;
				set;
			}
			public string Type
			{
				get;
				set;
			}
			public PdfSignature.SignatureDictionary Value
			{
				get;
				set;
			}
			public string Subtype
			{
				get;
				set;
			}
			public int Flags
			{
				get;
				set;
			}
			public BoundingRect Rect
			{
				get;
				set;
			}
			public PageView Page
			{
				get;
				set;
			}
			/// <summary>
			/// Saving handler that writes the field as an annotation dictionary. When a value
			/// exists it also fetches the signature dictionary's indirect object, makes it the
			/// writer's current indirect, subscribes WriteSignatureDictionary and marks it Skipped
			/// before adding the /V reference.
			/// </summary>
			public static void WriteField(PdfContentWriter writer, object target)
			{
				PdfSignature.SignatureField signatureField = (PdfSignature.SignatureField)target;
				writer.BeginDictionary();
				writer.CurrentDictionary.AddRawEntry("/FT", signatureField.FieldType);
				writer.CurrentDictionary.AddString("/T", signatureField.FieldName);
				writer.CurrentDictionary.AddRawEntry("/Type", signatureField.Type);
				writer.CurrentDictionary.AddRawEntry("/Subtype", signatureField.Subtype);
				writer.CurrentDictionary.AddNumber("/F", signatureField.Flags);
				writer.CurrentDictionary.AddRectangle("/Rect", signatureField.Rect);
				if (signatureField.Value != null)
				{
					writer.currentIndirect = writer.GetIndirect(signatureField.Value, true);
					writer.currentIndirect.Saving += new ObjectWriteHandler(PdfSignature.SignatureDictionary.WriteSignatureDictionary);
					writer.currentIndirect.Skipped = true;
					writer.CurrentDictionary.AddReference("/V", signatureField.Value);
				}
				if (signatureField.Page != null)
				{
					writer.CurrentDictionary.AddReference("/P", signatureField.Page);
				}
				writer.CurrentDictionary.Close();
				writer.EndObject();
			}
		}
		public enum CertificationType
		{
			NotCertified,
			DocMDP
		}
		private class SignatureDictionary
		{
			private PdfSignature.SignatureField field;
			/// <summary>
			/// SigningTime starts at MinValue, which WriteSignatureDictionary treats as having no
			/// /M entry.
			/// </summary>
			public SignatureDictionary(PdfSignature.SignatureField owner)
			{
				this.field = owner;
				this.SigningTime = DateTime.MinValue;
			}
			public string Type
			{
				get;
				set;
			}
			public string Filter
			{
				get;
				set;
			}
			public string SubFilter
			{
				get;
				set;
			}
			public byte[] Contents
			{
				get;
				set;
			}
			public int[] ByteRange
			{
				get;
				set;
			}
			public string Name
			{
				get;
				set;
			}
			public DateTime SigningTime
			{
				get;
				set;
			}
			public string Location
			{
				get;
				set;
			}
			public string Reason
			{
				get;
				set;
			}
			public string ContactInfo
			{
				get;
				set;
			}
			public PdfSignature.SignatureReference Reference
			{
				get;
				set;
			}
			/// <summary>
			/// Writes the signature dictionary and reserves room that WriteSignedContents later
			/// overwrites in place; entries are buffered, so each absolute offset is the stream
			/// position plus the buffered length.
			/// </summary>
			public static void WriteSignatureDictionary(PdfContentWriter writer, object target)
			{
				PdfSignature.SignatureDictionary dictionary = (PdfSignature.SignatureDictionary)target;
				PdfSignature signature = dictionary.field.owner;
				writer.BeginDictionary();
				writer.CurrentDictionary.AddRawEntry("/Type", dictionary.Type);
				writer.CurrentDictionary.AddRawEntry("/Filter", dictionary.Filter);
				writer.CurrentDictionary.AddRawEntry("/SubFilter", dictionary.SubFilter);
				if (dictionary.Name != null)
				{
					writer.CurrentDictionary.AddString("/Name", dictionary.Name);
				}
				if (dictionary.Location != null)
				{
					writer.CurrentDictionary.AddString("/Location", dictionary.Location);
				}
				if (dictionary.Reason != null)
				{
					writer.CurrentDictionary.AddString("/Reason", dictionary.Reason);
				}
				if (dictionary.ContactInfo != null)
				{
					writer.CurrentDictionary.AddString("/ContactInfo", dictionary.ContactInfo);
				}
				if (dictionary.SigningTime != DateTime.MinValue)
				{
					writer.CurrentDictionary.AddDate("/M", dictionary.SigningTime);
				}
				// The /Reference array carrying the DocMDP transform is written only for DocMDP
				// certification.
				if (signature.settings.CertificationLevel == PdfSignature.CertificationType.DocMDP)
				{
					writer.CurrentDictionary.BeginArrayEntry("/Reference");
					PdfSignature.SignatureReference.WriteSignatureReference(writer, dictionary.Reference);
					writer.CurrentArray.Close();
				}
				OutputStream outputStream = (OutputStream)writer.stream;
				writer.FlushBuffer();
				// The buffer is flushed and deferring started before the offsets are taken, so
				// position plus buffered text gives the offset of the next byte.
				outputStream.StartDeferring();
				signature.contentsOffset = (int)outputStream.Position + writer.buffer.Length;
				// Room for "/Contents <", two hex digits per byte and ">": with a SignatureLength
				// of 1500 it is 9 + 3000 + 3 = 3012.
				signature.contentsLength = "/Contents".Length + signature.SignatureLength * 2 + 3;
				dictionary.ByteRange = new int[4];
				dictionary.ByteRange[0] = 0;
				// The first range ends after "/Contents " rather than at the gap start, matching
				// the prefix WriteSignedContents hashes; offset 5000 gives 5010, and the second
				// range starts at 5000 + 3012 = 8012.
				dictionary.ByteRange[1] = signature.contentsOffset + "/Contents ".Length;
				dictionary.ByteRange[2] = signature.contentsOffset + signature.contentsLength;
				// Spaces stand in for the entry until the signature is known.
				for (int i = 0; i < signature.contentsLength; i++)
				{
					writer.buffer.Append(' ');
				}
				writer.CurrentDictionary.BeginArrayEntry("/ByteRange");
				// Only three numbers are written; the fourth depends on the final file size and
				// goes into the ten spaces reserved next.
				for (int j = 0; j < 3; j++)
				{
					writer.CurrentArray.AddNumber(dictionary.ByteRange[j]);
				}
				signature.lengthOffset = (int)outputStream.Position + writer.buffer.Length;
				signature.lengthPadding = 10;
				for (int k = 0; k < signature.lengthPadding; k++)
				{
					writer.buffer.Append(' ');
				}
				writer.CurrentArray.Close();
				writer.CurrentDictionary.Close();
				writer.EndObject();
			}
		}
		private class TransformParameters
		{
			public string Type
			{
				get;
				set;
			}
			public int PermittedChanges
			{
				get;
				set;
			}
			/// <summary>
			/// Writes a nested dictionary entry under the given name inside the writer's current
			/// dictionary, unlike the other writers, which begin their own dictionary.
			/// </summary>
			public static void WriteTransformParams(string name, PdfContentWriter writer, object target)
			{
				PdfSignature.TransformParameters parameters = (PdfSignature.TransformParameters)target;
				writer.CurrentDictionary.BeginDictionaryEntry(name);
				writer.CurrentDictionary.AddRawEntry("/Type", parameters.Type);
				writer.CurrentDictionary.AddNumber("/P", parameters.PermittedChanges);
				writer.CurrentDictionary.Close();
			}
		}
		private class SignatureReference
		{
			private byte[] digestValue;
			private int[] digestLocation;
			public string Type
			{
				get;
				set;
			}
			public PdfSignature.TransformMethod2 TransformMethod
			{
				get;
				set;
			}
			public PdfSignature.TransformParameters TransformParams
			{
				get;
				set;
			}
			public PDFIndirect Data
			{
				get;
				set;
			}
			public PdfSignature.DigestMethod2 DigestMethod
			{
				get;
				set;
			}
			/// <summary>
			/// Only the DocMDP transform is accepted; any other method throws before anything
			/// beyond /Type is written.
			/// </summary>
			public static void WriteSignatureReference(PdfContentWriter writer, object target)
			{
				PdfSignature.SignatureReference reference = (PdfSignature.SignatureReference)target;
				writer.BeginDictionary();
				writer.CurrentDictionary.AddRawEntry("/Type", reference.Type);
				PdfSignature.TransformMethod2 transformMethod = reference.TransformMethod;
				string value;
				if (transformMethod != PdfSignature.TransformMethod2.DocMDP)
				{
					throw new ApplicationException("Unsupported transform method");
				}
				value = "/DocMDP";
				writer.CurrentDictionary.AddRawEntry("/TransformMethod", value);
				PdfSignature.TransformParameters.WriteTransformParams("/TransformParams", writer, reference.TransformParams);
				writer.CurrentDictionary.AddReference("/Data", reference.Data);
				// Any value other than MD5 is written as /SHA1, matching the algorithm choice
				// below.
				writer.CurrentDictionary.AddRawEntry("/DigestMethod", (reference.DigestMethod == PdfSignature.DigestMethod2.MD5) ? "/MD5" : "/SHA1");
				reference.digestLocation = new int[2];
				// /DigestLocation holds two absolute offsets, taken just before and just after the
				// /DigestValue entry is added.
				reference.digestLocation[0] = (int)writer.stream.Position + writer.buffer.Length;
				HashAlgorithm hashAlgorithm;
				if (reference.DigestMethod != PdfSignature.DigestMethod2.MD5)
				{
					hashAlgorithm = SHA1.Create();
				}
				else
				{
					hashAlgorithm = MD5.Create();
				}
				HashAlgorithm hashAlgorithm2 = hashAlgorithm;
				hashAlgorithm2.Initialize();
				// The digest value is the hash of a single zero byte, not of document content.
				reference.digestValue = hashAlgorithm2.ComputeHash(new byte[1]);
				writer.CurrentDictionary.AddHexString("/DigestValue", reference.digestValue, false);
				reference.digestLocation[1] = (int)writer.stream.Position + writer.buffer.Length;
				writer.CurrentDictionary.BeginArrayEntry("/DigestLocation");
				writer.CurrentArray.AddNumber(reference.digestLocation[0]);
				writer.CurrentArray.AddNumber(reference.digestLocation[1]);
				writer.CurrentArray.Close();
				writer.CurrentDictionary.Close();
			}
		}
		/// <summary>
		/// WriteSignatureReference handles only DocMDP; the other values make it throw.
		/// </summary>
		public enum TransformMethod2
		{
			DocMDP,
			UR,
			FieldMDP,
			Identity
		}
		public enum DigestMethod2
		{
			MD5,
			SHA1
		}
	}
}
