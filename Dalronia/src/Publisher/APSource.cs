namespace Dalronia.Publisher
{
    using Dalronia.IO;
    using Dalronia.Publisher.Input;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents an input source of the Publisher SDK.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("FE099351-1B2C-454e-94DD-6EB31D287291")]
    public class APSource : IDisposable
    {
        private readonly APEngine engine;
        private APSourceFormat format;
        //==================== DATA ====================
        internal InputSource source;
        /// <summary>
        /// Set once on dispose; ArgumentValidator.ValidateSource rejects sources with this flag
        /// set.
        /// </summary>
        internal bool IsDisposed;

        //==================== INTERNAL CTOR ====================

        internal APSource(APEngine engine, InputSource source, APSourceFormat format)
        {
            this.engine = engine;
            this.source = source;
            this.format = format;
        }

        internal InputSource Document
        {
            get { return source; }
        }

        //==================== PUBLIC PROPERTIES ====================

        /// <summary>
        /// Gets or sets format of input source.
        /// </summary>
        public APSourceFormat Format
        {
            get { return format; }
            set { format = value; }
        }

        //==================== PUBLIC METHODS ====================

        /// <summary>
        /// Checks for content format of input source.
        /// </summary>
        public bool CheckFormat(APLog log)
        {
            // The public format is cast directly to the internal SourceKind, so both enums must
            // keep matching values; log must not be null.
            return engine.renderContext.CheckFormat(source, (SourceKind) format, log.InnerLog);
        }

        /// <summary>
        /// Applies XSL transformation to the source of the APSource object.
        /// </summary>
        /// <param name="xsltUri">
        /// Path or URI with XSLT stylesheet.
        /// </param>
        /// <param name="log">
        /// Instance of APLog class for the process of transformation.
        /// </param>
        public void ApplyXSLT(string xsltUri, APLog log)
        {
            if (xsltUri == null)
            {
                throw new ArgumentNullException("xsltUri");
            }
            // Null and empty inputs get separate exceptions so callers can tell the two cases
            // apart.
            if (xsltUri.Length == 0)
            {
                throw new ArgumentException("Xslt URI is empty string.", "xsltUri");
            }
            if (!CommonUtilities.IsValidUri(xsltUri))
            {
                throw new ArgumentException("Xslt is not valid path or URI.");
            }
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            // The stylesheet is opened through the engine and released after the transformation,
            // whatever the outcome.
            using (InputSource stylesheet = engine.OpenSource(xsltUri))
            {
                source.ApplyXSLT(stylesheet, log.InnerLog);
            }
        }

        /// <summary>
        /// Applies XSL transformation to the source of the APSource object.
        /// </summary>
        /// <param name="xslt">
        /// Stream of the XSLT stylesheet.
        /// </param>
        /// <param name="takesOwnership">
        /// Specifies if the current instance of APEngine class will take ownership of the stream.
        /// </param>
        /// <param name="log">
        /// Instance of APLog class for the process of transfomation.
        /// </param>
        public void ApplyXSLT(Stream xslt, bool takesOwnership, APLog log)
        {
            // Relative references in the stylesheet resolve against the application's base
            // directory when no base URI is given.
            ApplyXSLT(xslt,
                AppDomain.CurrentDomain.BaseDirectory,
                takesOwnership, log);
        }

        /// <summary>
        /// Applies XSL transformation to the source of the APSource object.
        /// </summary>
        /// <param name="xslt">
        /// Stream of XSLT stylesheet.
        /// </param>
        /// <param name="baseURI">
        /// BaseURI of XSLT stylesheet.
        /// </param>
        /// <param name="takesOwnership">
        /// Specifies if the current instance of APEngine class will take ownership of the stream.
        /// </param>
        /// <param name="log">
        /// Instance of APLog class for the process of transfomation.
        /// </param>
        public void ApplyXSLT(Stream xslt, string baseURI, bool takesOwnership, APLog log)
        {
            if (xslt == null)
            {
                throw new ArgumentNullException("xslt");
            }
            if (baseURI == null)
            {
                throw new ArgumentNullException("baseURI");
            }
            if (baseURI.Length == 0)
            {
                throw new ArgumentException("baseURI is empty string.");
            }
            if (!CommonUtilities.IsValidUri(baseURI))
            {
                throw new ArgumentException("Xslt is not valid path or URI.");
            }
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            // takesOwnership decides whether disposing the opened source also closes the caller's
            // stream.
            using (InputSource stylesheet = engine.OpenSourceStream(xslt, baseURI, takesOwnership))
            {
                source.ApplyXSLT(stylesheet, log.InnerLog);
            }
        }

        //==================== PRIVATE MEMBERS ====================

        #region IDisposable Members
        void IDisposable.Dispose()
        {
            // Repeated Dispose or Close calls do nothing after the first.
            if (!IsDisposed)
            {
                // Disposes the input source and clears the field through the ref parameter.
                CommonUtilities.Dispose<InputSource>(ref source);

                IsDisposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Closes the source and frees the unmanaged resources.
        /// </summary>
        public void Close()
        {
            ((IDisposable) this).Dispose();
        }
    }
}
