/*
 * Describes transparency settings for PDF output and writes them out as an /ExtGState dictionary.
 * It also defines PDFIndirect, which tracks one indirect object's number, generation and byte
 * offset and runs a single registered write callback for it. ExtendedGraphicsState builds a
 * resource name from its fill and stroke alpha values. Its equality covers the two alphas and the
 * mask. PDFIndirect.Save writes only when a Saving handler is attached and the entry is not
 * flagged Skipped, and it opens the object on the writer before handing the target to that
 * handler.
 */
using System.Text;
using Dalronia.Publisher.Output;

namespace Dalronia.PDF
{
    internal class ExtendedGraphicsState
    {
        
        /// <summary>
        /// Optional soft mask, written as an indirect reference under /SMask; when null, /SMask
        /// /None is written instead.
        /// </summary>
        private Dalronia.Publisher.Output.GraphicsContext mask;
        private string name;
        private double fillAlpha;
        private double strokeAlpha;
        
        
        public ExtendedGraphicsState(double fillAlpha, double strokeAlpha, Dalronia.Publisher.Output.GraphicsContext mask)
        {
            this.fillAlpha = 1D;
            this.strokeAlpha = 1D;
            this.fillAlpha = fillAlpha;
            this.strokeAlpha = strokeAlpha;
            this.mask = mask;
        }
        
        /// <summary>
        /// Joins both alphas with an underscore, using the default formatting of double for the
        /// current culture; for example fill 0.5 and stroke 1 give "ca0.5_CA1". The mask plays no
        /// part, so two states that differ only by mask get the same name.
        /// </summary>
        private void BuildName()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(("ca" + this.fillAlpha));
            if ((builder.Length != 0))
            {
                builder.Append('_');
            }
            builder.Append(("CA" + this.strokeAlpha));
            this.name = builder.ToString();
        }
        
        /// <summary>
        /// The name is rebuilt on every read, so it reflects any later change to FillAlpha or
        /// StrokeAlpha.
        /// </summary>
        public string Name
        {
            get
            {
                this.BuildName();
                return this.name;
            }
        }
        
        public double FillAlpha
        {
            get
            {
                return this.fillAlpha;
            }
            set
            {
                this.fillAlpha = value;
            }
        }
        
        public double StrokeAlpha
        {
            get
            {
                return this.strokeAlpha;
            }
            set
            {
                this.strokeAlpha = value;
            }
        }
        
        public Dalronia.Publisher.Output.GraphicsContext Mask
        {
            get
            {
                return this.mask;
            }
            set
            {
                this.mask = value;
            }
        }
        
        /// <summary>
        /// Compares the alphas exactly with != on doubles, then the masks: a non-null mask decides
        /// by its own Equals, and a null mask matches only another null mask.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj is ExtendedGraphicsState) == false)
            {
                return false;
            }
            ExtendedGraphicsState other = (obj as ExtendedGraphicsState);
            if ((this.fillAlpha != other.fillAlpha))
            {
                return false;
            }
            if ((this.strokeAlpha != other.strokeAlpha))
            {
                return false;
            }
            if (((this.mask != null) 
                        && (this.mask.Equals(other.mask) == false)))
            {
                return false;
            }
            if (((this.mask == null) 
                        && (other.Mask != null)))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Weights fill alpha by 1e9 and stroke alpha by 1e6, adds the mask hash when a mask is
        /// present, and truncates to int; for example fill 0.5, stroke 0.25 and no mask give
        /// 500000000 + 250000 = 500250000.
        /// </summary>
        public override int GetHashCode()
        {
            if ((this.mask != null))
            {
                return ((int)(((this.fillAlpha * 1E+09) 
                                + ((this.strokeAlpha * 1E+06) 
                                + this.mask.GetHashCode()))));
            }
            return ((int)(((this.fillAlpha * 1E+09) 
                            + (this.strokeAlpha * 1E+06))));
        }
        
        /// <summary>
        /// Writes a direct dictionary whose entries, apart from the two alphas, are fixed: blend
        /// mode /Compatible, /AIS false, both overprint flags false, stroke adjustment true and
        /// overprint mode 1. The writer must already be at a position where a dictionary value
        /// belongs, since this method opens and closes the dictionary itself.
        /// </summary>
        internal void Save(PdfContentWriter writer)
        {
            writer.BeginDictionary();
            writer.CurrentDictionary.AddRawEntry("/Type", "/ExtGState");
            writer.CurrentDictionary.AddNumber("/ca", this.fillAlpha);
            writer.CurrentDictionary.AddNumber("/CA", this.strokeAlpha);
            writer.CurrentDictionary.AddRawEntry("/BM", "/Compatible");
            writer.CurrentDictionary.AddBoolean("/AIS", false);
            writer.CurrentDictionary.AddBoolean("/OP", false);
            writer.CurrentDictionary.AddBoolean("/op", false);
            writer.CurrentDictionary.AddBoolean("/SA", true);
            writer.CurrentDictionary.AddNumber("/OPM", 1);
            if ((this.mask != null))
            {
                writer.CurrentDictionary.AddReference("/SMask", this.mask);
            }
            else
            {
                writer.CurrentDictionary.AddRawEntry("/SMask", "/None");
            }
            writer.CurrentDictionary.Close();
        }
    }
    /// <summary>
    /// Bookkeeping for one indirect object: the target, its object number and generation, where it
    /// was written, and how to write it.
    /// </summary>
    internal class PDFIndirect
    {
        
        private readonly int objectNumber;
        
        private readonly int generation;
        
        /// <summary>
        /// -1 means no position has been recorded; together with an empty handler, that makes
        /// IsFree true.
        /// </summary>
        private long offset;
        
        private readonly object target;
        
        /// <summary>
        /// When set, Save writes nothing even if a handler is attached.
        /// </summary>
        private bool skipped;
        
        private ObjectWriteHandler saveHandler;
        
        public PDFIndirect(object obj, int objectNumber, int generation, long offset)
        {
            this.target = obj;
            this.objectNumber = objectNumber;
            this.generation = generation;
            this.offset = offset;
        }
        
        public int ObjectNumber
        {
            get
            {
                return this.objectNumber;
            }
        }
        
        public int Generation
        {
            get
            {
                return this.generation;
            }
        }
        
        public long Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }
        
        public bool Skipped
        {
            get
            {
                return this.skipped;
            }
            set
            {
                this.skipped = value;
            }
        }
        
        /// <summary>
        /// Holds at most one handler: an add while a handler is already stored is silently ignored.
        /// A remove clears the handler only when given the very same delegate instance, not a
        /// merely equal one.
        /// </summary>
        public event ObjectWriteHandler Saving
        {
            add
            {
                if ((this.saveHandler == null))
                {
                    this.saveHandler = value;
                }
            }
            remove
            {
                if (System.Object.ReferenceEquals(this.saveHandler, value))
                {
                    this.saveHandler = null;
                }
            }
        }
        
        public bool IsFree
        {
            get
            {
                return (this.offset == -1L) 
                            && (this.saveHandler == null);
            }
        }
        
        /// <summary>
        /// Returns false without writing when the entry is skipped or has no handler. Otherwise it
        /// opens the object for the target on the writer, lets the handler write the target's body
        /// and returns true.
        /// </summary>
        public bool Save(PdfContentWriter writer)
        {
            if (((this.skipped == true) 
                        || (this.saveHandler == null)))
            {
                return false;
            }
            writer.BeginObject(this.target);
            this.saveHandler.Invoke(writer, this.target);
            return true;
        }
    }
}
