/*
 * Loads a PDF from a stream into an in-memory object table, edits it, and writes it back out.
 * Loading tokenizes the file with a lexer, parses each "N G obj … endobj" body, expands object
 * streams, and folds cross-reference stream dictionaries and trailer dictionaries into one
 * trailer. It then flattens the page tree into a page list whose entries carry inherited
 * attributes. Indirect references resolve through three maps: number to object, object to wrapper,
 * and placeholder wrappers for numbers referenced before their body is read. Page removal sets
 * pagesModified, and saving, cloning, splitting and appending then have the processor rebuild the
 * page tree first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia.Collections;
using Dalronia.PDF.Input.CosLevel;
using Dalronia.Publisher.Configuration;
using TAG = Dalronia.PDF.Input.CosLevel.PDFTags;

namespace Dalronia.PDF.Input
{
	/// <summary>
	/// Class for editing pdf documents
	/// </summary>
	internal class PDFDocument: ICloneable
	{
		/// <summary>
		/// Document trailer
		/// </summary>
		private CosLevel.Trailer _trailer;

		/// <summary>
		/// Source stream that readDictionary hands to each PDFStream along with an offset and
		/// length. Close closes it.
		/// </summary>
		private Stream stream;

		/// <summary>
		/// Token source for getToken. CheckStream swaps it for a lexer over a decoded object stream
		/// and restores it afterwards.
		/// </summary>
		private PdfLexer _lexer;

		/// <summary>
		/// Reference to translation table
		/// </summary>
		private CosLevel.TagTable tags;

		private bool endReaded;

		/// <summary>
		/// Pages tree of document
		/// </summary>
		private CosLevel.PDFPageNode _basepage;

		/// <summary>
		/// Pdf processor
		/// </summary>
		private PDFProcessor processor;

		/// <summary>
		/// true if pages were removed and the page tree must be rebuilt
		/// </summary>
		internal bool pagesModified;

		/// <summary>
		/// true if the trailer has an Encrypt entry
		/// </summary>
		private bool _isEncrypted;

		/// <summary>
		/// document signature
		/// </summary>
		private PdfSignature _documentEncryption;
		
		/// <summary>
		/// A lexed token: the lexer's value paired with its kind. GetObject casts the value to
		/// Int32 for integers, to double for doubles, and treats it as a string for names and
		/// strings.
		/// </summary>
		public struct Token
		{
			public Object value;

			public ByteToken Kind;

			public Token(Object value, ByteToken kind)
			{
				this.value = value;
				this.Kind = kind;
			}
		}

		#region Number of objects in file
		/// <summary>
		/// Counter of objects in document
		/// </summary>
		private int _objectCounter = 1;

		/// <result>
		/// Reference to object by his number
		/// </result>
		private Collections.ChainedDictionary<int, PDFObject> _objects = new Collections.ChainedDictionary<int, CosLevel.PDFObject>();

		/// <result>
		/// Reference to indirect object by its direct object
		/// </result>
		private Collections.ChainedDictionary<PDFDirect, CosLevel.PDFIndirect> _indirects = new Collections.ChainedDictionary<PDFDirect, CosLevel.PDFIndirect>();

		/// <result>
		/// Reference to indirect object not yet read by his number
		/// </result>
		private Collections.ChainedDictionary<int, CosLevel.PDFIndirect> _pendingIndirects = new Collections.ChainedDictionary<int, CosLevel.PDFIndirect>();
		#endregion

		/// <summary>
		/// Lookahead buffer. getToken appends to the back, parsers peek at First and [1] and remove
		/// consumed tokens from the front, and GetObject can push a token back with AddFirst.
		/// </summary>
		private Collections.Deque<Token> _tokens = new Collections.Deque<Token>();

		/// <summary>
		/// Document pages
		/// </summary>
		private List<PDFPageNode> _pages = new List<CosLevel.PDFPageNode>();

		/// <summary>
		/// Load parses the whole stream before the processor is created; Load does not use the
		/// processor.
		/// </summary>
		public PDFDocument(Stream stream)
		{
			this.stream = stream;
			Load(stream);
			processor = new PDFProcessor();
		}

		/// <summary>
		/// The FileStream opened here becomes the document's stream and stays open until Close.
		/// </summary>
		public PDFDocument(String path)
			: this(new FileStream(path, FileMode.Open))
		{
		}

		/// <summary>
		/// Builds a minimal empty document. Its catalog is registered as object 1 and its empty
		/// Pages node as object 2, with an empty Kids array and Count 0; the trailer's Size is set
		/// to 2. Clone starts from this skeleton and replaces the trailer.
		/// </summary>
		public PDFDocument()
		{
			PDFTags.PopulateNameTable(ref tags);
			_trailer = new Trailer(this);
			PDFDict dict1 = new PDFDict(this);

			dict1[(int)TAG.Type] = new CosLevel.PDFName(tags.GetById((int)TAG.Catalog), this);
			_trailer[(int)TAG.Root] = RegisterDirect(dict1);
			_trailer[(int)TAG.Size] = new CosLevel.PDFInteger(2, this);

			PDFDict dict2 = new PDFDict(this);

			dict1[(int)TAG.Pages] = RegisterDirect(dict2);

			dict2[(int)TAG.Type] = new CosLevel.PDFName(tags.GetById((int)TAG.Pages), this);
			dict2[(int)TAG.Kids] = new CosLevel.PDFArray(this);
			dict2[(int)TAG.Count] = new CosLevel.PDFInteger(0, this);
			processor = new PDFProcessor();
		}

		/// <summary>
		/// Reads tokens until at least count are buffered; for example, getToken(3) with one token
		/// buffered reads two more. It stops right after a "stream" keyword, so raw stream bytes
		/// are not tokenized; readDictionary then asks the lexer for the stream's offset and
		/// length.
		/// </summary>
		private void getToken(int count)
		{
			Object readedContent = null;
			while (_tokens.Count < count || endReaded)
			{
				ByteToken type = _lexer.ReadToken(ref readedContent);
				_tokens.AddLast(new Token(readedContent, type));
				if ("stream".Equals(readedContent))
				{
					return;
				}
			}
			return;
		}

		/// <summary>
		/// Consumes one token and builds the matching COS object. Dictionaries and arrays recurse
		/// through readDictionary and readArray, and objNumber is passed along as the containing
		/// object. A keyword other than true, false or null leaves the switch and returns null.
		/// </summary>
		private PDFObject GetObject(PDFObject objNumber)
		{
			getToken(1);
			Token token = _tokens.First;
			_tokens.RemoveFirst();

			switch (token.Kind)
			{
				case ByteToken.LiteralName:
					return new PDFName(tags.GetOrAdd(token.value as string), this);

				case ByteToken.LiteralKeyword:
					{
						if (token.value.Equals("true")) { return new PDFBoolean(true, this); }
						if (token.value.Equals("false")) { return new PDFBoolean(false, this); }
						if (token.value.Equals("null")) { return new PDFNull(this); }
					}
					break;

				case ByteToken.LiteralString:
					return new PDFString(token.value as string, this);

				case ByteToken.LiteralDictOpen:
					return readDictionary(objNumber);

				case ByteToken.LiteralDictClose:
					throw new PDFInputException("Unexpected value");

				case ByteToken.LiteralArrayOpen:
					return readArray(objNumber);

				case ByteToken.LiteralArrayClose:
					throw new PDFInputException("Unexpected value");

				case ByteToken.LiteralInteger:
					{
						// Looks two tokens ahead: "5 0 R" becomes an unresolved PDFIndirect to
						// object 5, generation 0, while a lone 5 stays a PDFInteger.
						getToken(2);
						if (_tokens.First.Kind == ByteToken.LiteralInteger)
						{
							// Both lowercase r and R are accepted as the reference keyword.
							if ("r".Equals(_tokens[1].value) || "R".Equals(_tokens[1].value))
							{
								Int32 number = (Int32)token.value;
								Int32 generation = (Int32)_tokens.First.value;
								_tokens.RemoveFirst();
								_tokens.RemoveFirst();
								return new CosLevel.PDFIndirect(null, number, generation, this, objNumber);
							}
						}
						// "N G obj" here means the current body ran into the next object's header.
						// The integer is pushed back so that, after ParseNextObj catches the
						// exception, readObjectNamber finds the full header again.
						if ((_tokens.First.Kind == ByteToken.LiteralInteger) && ("obj".Equals(_tokens[1].value)))
						{
							_tokens.AddFirst(token);
							throw new PDFInputException("");
						}
						return new PDFInteger((int)token.value, this);
					}

				case ByteToken.LiteralDouble:
					return new PDFDouble((double)token.value, this);

				case ByteToken.LiteralEndOfFile:
					throw new PDFInputException("Unexpected value");

				// The reference token itself carries no object, so the token after it is parsed in
				// its place.
				case ByteToken.LiteralReference:
					return GetObject(objNumber);

				case ByteToken.LiteralHexString:
					return new HexString(token.value as string, this);

				case ByteToken.LiteralError:
					throw new PDFInputException("Invalid value");

				default:
					throw new ArgumentOutOfRangeException();
			}
			return null;
		}

		/// <summary>
		/// Scans forward to the next "N G obj" header, dropping every other token, and returns N
		/// with the header consumed; the generation is discarded. For example, "7 0 R 12 0 obj"
		/// drops 7, 0 and R, then returns 12. It returns 0 at end of file, xref or startxref, which
		/// ParseNextObj takes as the end of the object section.
		/// </summary>
		private Int32 readObjectNamber()
		{
			int number;
			while (true)
			{
				getToken(3);
				if (_tokens.First.Kind == ByteToken.LiteralEndOfFile)
				{
					return 0;
				}
				else if ((_tokens.First.Kind == ByteToken.LiteralKeyword) && ("xref".Equals(_tokens.First.value)))
				{
					return 0;
				}
				else if ((_tokens.First.Kind == ByteToken.LiteralKeyword) && ("startxref".Equals(_tokens.First.value)))
				{
					return 0;
				}
				else if (_tokens.First.Kind != ByteToken.LiteralInteger)
				{
					_tokens.RemoveFirst();
				}
				else
				{
					number = (Int32)_tokens.First.value;
					_tokens.RemoveFirst();
					// A lone integer that is not followed by a generation number is not a header.
					// The token after it is dropped and scanning continues.
					if (_tokens.First.Kind != ByteToken.LiteralInteger)
					{
						_tokens.RemoveFirst();
					}
					else
					{
						Int32 generation = (Int32)_tokens.First.value;
						_tokens.RemoveFirst();
						if (_tokens.First.value.Equals("obj"))
						{
							break;
						}
						else
						{
							_tokens.RemoveFirst();
						}
					}
				}
			}
			// Removes the "obj" keyword so the caller's next token is the start of the object
			// body.
			_tokens.RemoveFirst();
			return number;
		}

        /// <summary>
        /// Runs on each freshly read object and acts only on streams whose Type is /ObjStm or
        /// /XRef; any other object returns at once.
        /// </summary>
        private void CheckStream(PDFObject obj)
        {
            if (obj.Type() != CosType.Stream)
                return;

            PDFStream stream = obj as PDFStream;

            if (!stream.Dictionary.ContainsKey((int)TAG.Type))
                return;

            if (stream.Dictionary[(int)TAG.Type].AsName().Equals("/ObjStm"))
            {
                // N is the count of objects packed in the stream. Its header holds N integer
                // pairs: object number, then offset.
                int n = stream.Dictionary[(int)TAG.N].AsInteger();

                // The main lexer and token buffer are saved and restored in finally, so the outer
                // parse resumes where it stopped even if the embedded parse throws.
                PdfLexer next = _lexer;
                var lnext = _tokens;

                try
                {
                _tokens = new Collections.Deque<Token>();

                _lexer = new PdfLexer(stream.GetDecodedStream());
                List<int> link_parsed = new List<int>();

                // Only the object numbers are kept from each header pair; offsets are dropped. For
                // example, a header "10 0 11 25" yields numbers 10 and 11.
                for (int i = 0; i < n; i++)
                {
                    getToken(2);
                    link_parsed.Add((int)_tokens.First.value);
                    _tokens.RemoveFirst();
                    _tokens.RemoveFirst();
                }

                // The objects are then read back to back in header order and stored under those
                // numbers, replacing any entry already loaded.
                for (int i = 0; i < link_parsed.Count; i++)
                {
                    if (_objects.ContainsKey(link_parsed[i]))
                    {
                        _objects.Remove(link_parsed[i]);
                    }
                    _objects.Add(link_parsed[i], GetObject(null));
                }

                }
                finally
                {
                    _tokens = lnext;
                    _lexer = next;
                }
            }

            // A cross-reference stream's dictionary doubles as a trailer, so its entries are
            // merged into the document trailer.
            if (stream.Dictionary[(int)TAG.Type].AsName().Equals("/XRef"))
            {
                if (_trailer == null)
                {
                    _trailer = new Trailer(this);
                }

                _trailer.MergeEntries(stream.Dictionary);

                // Strips the entries that describe only the cross-reference stream itself, so they
                // are not written into the output trailer.
                if (_trailer.ContainsKey((int)TAG.Length)) { _trailer.Remove((int)TAG.Length); }
                if (_trailer.ContainsKey((int)TAG.Filter)) { _trailer.Remove((int)TAG.Filter); }
                if (_trailer.ContainsKey((int)TAG.Index)) { _trailer.Remove((int)TAG.Index); }
                if (_trailer.ContainsKey((int)TAG.W)) { _trailer.Remove((int)TAG.W); }
                if (_trailer.ContainsKey((int)TAG.Type)) { _trailer.Remove((int)TAG.Type); }
                if (_trailer.ContainsKey((int)TAG.DecodeParms)) { _trailer.Remove((int)TAG.DecodeParms); }
            }
        }

        /// <summary>
        /// Reads one complete indirect object. It returns false when readObjectNamber reports the
        /// end of the object section, otherwise true. Any exception in the body, including a
        /// missing endobj, is swallowed and scanning moves on to the next header.
        /// </summary>
        private bool ParseNextObj()
        {
            bool result = false;

            while (!result)
            {
                Int32 number = readObjectNamber();
                if (number == 0)
                {
                    return false;
                }
                else
                {
                    // A later definition of the same number replaces the earlier one. Removing the
                    // old body first also lets GetIndirect take its placeholder path.
                    if (_objects.ContainsKey(number))
                    {
                        _objects.Remove(number);
                    }
                    try
                    {
                        // Creates or reuses the placeholder wrapper, so references parsed earlier
                        // share the wrapper that Add then maps to this object.
                        GetIndirect(number);
                        Add(number, GetObject(null));

                        CheckStream(_objects[number]);

                        getToken(1);
                        if (!_tokens.First.value.Equals("endobj"))
                        {
                            throw new PDFInputException("Unexpected value");
                        }
                        _tokens.RemoveFirst();
                        result = true;
                    }
                    catch (Exception)
                    {
                        result = false;
                    }
                }
            }

            return true;
        }

		/// <summary>
		/// The size of the flattened page list, not the Count entry stored in the page tree.
		/// </summary>
		public Int32 Count
		{
			get
			{
				return _pages.Count;
			}
		}

		public List<PDFPageNode> Pages
		{
			get { return _pages; }
		}

		/// <summary>
		/// Rebuilds _pages from scratch by walking Root/Pages, starting with an empty inheritor
		/// dictionary.
		/// </summary>
		internal void BuildPageList()
		{
			_pages = new List<CosLevel.PDFPageNode>();

			BuildPageList(_trailer[(int)TAG.Root].AsDictionary()[(int)TAG.Pages].AsDictionary(), new PDFDict(this));
		}

		private void BuildPageList(PDFDict dict, PDFDict inheritor)
		{
			BuildPageList(dict, inheritor, new List<PDFDict>());
		}

		/// <summary>
		/// Compares by reference, so only the very same dictionary object on the current path
		/// counts as an ancestor.
		/// </summary>
		private static bool IsAncestor(List<PDFDict> ancestors, PDFDict dict)
		{
			foreach (PDFDict ancestor in ancestors)
			{
				if (Object.ReferenceEquals(ancestor, dict)) { return true; }
			}
			return false;
		}

		/// <summary>
		/// Copies MediaBox, CropBox, Resources and Rotate from the inheritor into dict wherever
		/// dict lacks them, writing them into the node itself. For example, a page without MediaBox
		/// under a Pages node that has one receives that MediaBox. /Page leaves are appended in
		/// tree order.
		/// </summary>
		private void BuildPageList(PDFDict dict, PDFDict inheritor, List<PDFDict> ancestors)
		{
			if (inheritor.ContainsKey((int)TAG.MediaBox) && !dict.ContainsKey((int)TAG.MediaBox))
			{
				dict[(int)TAG.MediaBox] = inheritor[(int)TAG.MediaBox];
			}

			if (inheritor.ContainsKey((int)TAG.CropBox) && !dict.ContainsKey((int)TAG.CropBox))
			{
				dict[(int)TAG.CropBox] = inheritor[(int)TAG.CropBox];
			}

			if (inheritor.ContainsKey((int)TAG.Resources) && !dict.ContainsKey((int)TAG.Resources))
			{
				dict[(int)TAG.Resources] = inheritor[(int)TAG.Resources];
			}

			if (inheritor.ContainsKey((int)TAG.Rotate) && !dict.ContainsKey((int)TAG.Rotate))
			{
				dict[(int)TAG.Rotate] = inheritor[(int)TAG.Rotate];
			}

			if (dict[(int)TAG.Type].AsName().Equals("/Pages"))
			{
				PDFArray children = (PDFArray)(dict[(int)TAG.Kids]);
				// ancestors always holds the current path from the root. A kid already on that
				// path is skipped, so a Kids cycle cannot recurse forever.
				ancestors.Add(dict);
				for (int i = 0; i < children.Count; i++)
				{
					PDFDict child = children[i].AsDirect() as PDFDict;
					if (IsAncestor(ancestors, child))
					{
						continue;
					}
					// Each kid gets a fresh inheritor merged from this node's inheritor and then
					// from this node, so siblings do not share one dictionary.
					PDFDict childInheritor = new PDFDict(this);
					childInheritor.MergeEntries(inheritor);
					childInheritor.MergeEntries(dict);
					BuildPageList(child, childInheritor, ancestors);
				}
				ancestors.RemoveAt(ancestors.Count - 1);
			}
			if (dict[(int)TAG.Type].AsName().Equals("/Page"))
			{
				_pages.Add(new PDFPageNode(dict, inheritor, this));
			}
		}

		/// <summary>
		/// Set by Load when the merged trailer contains an Encrypt entry.
		/// </summary>
		public bool IsEncrypted
		{
			get { return _isEncrypted; }
		}

		/// <summary>
		/// Each pass of the outer loop handles one body section: it drains objects with
		/// ParseNextObj, then skips tokens until it reaches a trailer or startxref keyword. An end
		/// of file reached there throws, while an end of file at the top of the loop ends loading.
		/// </summary>
		private void Load(Stream stream)
		{
			this.stream = stream;
			stream.Seek(0, SeekOrigin.Begin);
			_lexer = new PdfLexer(stream);

			PDFTags.PopulateNameTable(ref tags);
			while (true)
			{
				getToken(1);
				if (_tokens.First.Kind == ByteToken.LiteralEndOfFile)
				{
					break;
				}
				while (ParseNextObj()) { }
				while (true)
				{
					getToken(1);
					if (_tokens.First.Kind == ByteToken.LiteralEndOfFile)
					{
						throw new PDFInputException("unexpected end of file");
					}
					else if ((_tokens.First.Kind == ByteToken.LiteralKeyword) && ((_tokens.First.value.Equals("trailer") || (_tokens.First.value.Equals("startxref")))))
					{
						break;
					}
					else
					{
						_tokens.RemoveFirst();
					}
				}
				if (_tokens.First.value == null)
				{
					break;
				}
				// Classic trailer: the dictionary is read and merged into _trailer. A startxref
				// must follow, and Clear drops it along with the offset after it.
				if (_tokens.First.value.Equals("trailer"))
				{
					_tokens.RemoveFirst();
					getToken(1);
					if (_tokens.First.Kind != ByteToken.LiteralDictOpen)
					{
						throw new PDFInputException("Unexpected token");
					}
					_tokens.RemoveFirst();
					PDFDict curTrailer;
					curTrailer = (PDFDict)readDictionary(null);
					if (_trailer == null)
					{
						_trailer = new Trailer(this);
					}
					_trailer.MergeEntries(curTrailer);

					PDFObject catalog;
					_trailer.TryGetValue((int)TAG.Root, out catalog);
					if (catalog != null)
					{
						var root = (PDFDict)catalog.AsDirect();
					}

					getToken(2);

					if (!"startxref".Equals(_tokens[0].value))
					{
						throw new PDFInputException("unexpected token");
					}
					_tokens.Clear();
				}
				else if (_tokens.First.value.Equals("startxref"))
				{
					_tokens.RemoveFirst();
					getToken(2);
					_tokens.RemoveFirst();
				}
			}

			if (_trailer.ContainsKey((int)TAG.Encrypt))
			{
				_isEncrypted = true;
			}

			// The page list is built only after every section has been merged, so Root resolves
			// against all loaded objects.
			BuildPageList();

			if (_trailer.ContainsKey((int)TAG.Prev))
			{
				_trailer.Remove((int)TAG.Prev);
			}
		}

		/// <summary>
		/// Returns the existing wrapper when obj is already registered; otherwise it assigns the
		/// next counter number with generation 0. For example, after the empty-document constructor
		/// has taken 1 and 2, the next call gets 3.
		/// </summary>
		internal CosLevel.PDFIndirect RegisterDirect(PDFDirect obj)
		{
			if (_indirects.ContainsKey(obj))
			{
				return _indirects[obj];
			}
			else
			{
				_objects.Add(_objectCounter, obj);
				_indirects.Add(obj, new CosLevel.PDFIndirect(obj, _objectCounter, 0, this, null));
				_objectCounter++;
				return _indirects[obj];
			}
		}

		/// <summary>
		/// Returns the wrapper of a loaded object, casting it to PDFDirect. For an unread number it
		/// returns a placeholder with no target, created once and reused, so all early references
		/// share one wrapper. Add later maps the object to that wrapper and drops the placeholder.
		/// </summary>
		internal CosLevel.PDFIndirect GetIndirect(int number)
		{
			if (_objects.ContainsKey(number))
			{
				return _indirects[(PDFDirect)(_objects[number])];
			}
			else
			{
				if (_pendingIndirects.ContainsKey(number))
				{
					return _pendingIndirects[number];
				}
				else
				{
					_pendingIndirects.Add(number, new CosLevel.PDFIndirect(null, number, 0, this, null));
					return _pendingIndirects[number];
				}
			}
		}

        /// <summary>
        /// Reserves the next object number with an empty placeholder. A later Add under that number
        /// maps an object to this wrapper.
        /// </summary>
        internal CosLevel.PDFIndirect NewIndirect()
		{
			_pendingIndirects.Add(_objectCounter, new CosLevel.PDFIndirect(null, _objectCounter, 0, this, null));
			_objectCounter++;
			return _pendingIndirects[_objectCounter - 1];
		}

		private void AddBackground(PDFPageNode source, PDFPageNode destination)
		{
			MemoryStream compressStream = new MemoryStream();

			StreamWriter writer = new StreamWriter(compressStream);
			writer.Flush();
			PDFDict dictionary = new PDFDict(this);

			FileStream fileStream = new FileStream(@"D:\share\dalronia_watermark_pdfsplitandmerge.1", FileMode.Open);
			dictionary[(int)TAG.Length] = new PDFInteger((int)fileStream.Length, this);

			PDFStream background = new PDFStream(dictionary, compressStream, 0, (long)compressStream.Length, this);
			background.Append(fileStream);

			if (destination[(int)TAG.Contents].Type() == CosType.Array2)
			{
				PDFArray newC = new PDFArray(this);
				newC.Add(destination[(int)TAG.Contents]);
				newC.Add(RegisterDirect(background));
				destination[(int)TAG.Contents] = newC;
			}
			else if (destination[(int)TAG.Contents].Type() == CosType.Array)
			{
				destination[(int)TAG.Contents].AsArray().Add(RegisterDirect(background));
			}
		}

		/// <summary>
		/// Pairs pages by index up to the shorter document; for example, 3 pages against 5 pages
		/// gives 3 backgrounds. One links map is shared by all pages and then passed to the
		/// named-destination and optional-content merges.
		/// </summary>
		public void AddBackground(PDFDocument source)
		{
			Collections.ChainedDictionary<int, int> links = new Collections.ChainedDictionary<int, int>();
			for (int i = 0; i < Pages.Count && i < source.Pages.Count; i++)
			{
				Pages[i].AddBackground(source.Pages[i], links);
			}

			processor.MergeNamedDestinations(this, source, links);
			processor.MergeOptionalContent(this, source, links);
		}

		/// <summary>
		/// For each manifest resource whose name ends in "watermark", wraps its bytes as a
		/// FlateDecode stream and adds it as an overlay to every page. The overlay uses a CalRGB
		/// color space array made of the name and a dictionary with WhitePoint, Gamma and Matrix
		/// entries. The resource stream is disposed once all pages have been processed.
		/// </summary>
		public void ApplyWatermark()
		{
			foreach (String name in System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames())
			{
				if (name.EndsWith("watermark"))
				{
					using (Stream image = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
					{
						PDFDict imageDict = new PDFDict(this);
						imageDict[(int)TAG.Length] = new PDFInteger((int)image.Length, this);
						imageDict[(int)TAG.Filter] = new PDFName(Names.GetById((int)TAG.FlateDecode), this);

						PDFStream imageStream = new PDFStream(imageDict, image, 0, (long)image.Length, this);
						PDFArray array = new PDFArray(this);
						array.Add(new PDFName(tags.GetById((int)TAG.CalRGB), this));
						PDFDict paramsDict = new PDFDict(this);
						paramsDict[(int)TAG.WhitePoint] = new PDFArray(this);
						paramsDict[(int)TAG.WhitePoint].AsArray().Add(new PDFDouble(0.95045, this), new PDFDouble(1, this), new PDFDouble(1.08905, this));
						paramsDict[(int)TAG.Gamma] = new PDFArray(this);
						paramsDict[(int)TAG.Gamma].AsArray().Add(new PDFDouble(2.2, this), new PDFDouble(2.2, this), new PDFDouble(2.2, this));
						paramsDict[(int)TAG.Matrix] = new PDFArray(this);
						paramsDict[(int)TAG.Matrix].AsArray().Add(new PDFDouble(0.4124, this), new PDFDouble(0.2126, this), new PDFDouble(0.0193, this), new PDFDouble(0.3576, this), new PDFDouble(0.7152, this), new PDFDouble(0.1192, this), new PDFDouble(0.1805, this), new PDFDouble(0.0722, this), new PDFDouble(0.9505, this));
						array.Add(paramsDict);
						foreach (PDFPageNode page in Pages)
						{
							page.AddOverlay(imageStream, array);
						}
					}
				}
			}
		}

		/// <summary>
		/// When a signature is configured, a signature annotation is added to the first page's
		/// Annots, which is created if missing; this needs at least one page. The catalog is
		/// written entry by entry so the AcroForm and, for DocMDP certification, Perms entries go
		/// into the same dictionary. The trailer is written last.
		/// </summary>
		internal void Save(PdfContentWriter writer, Log log)
		{
			if (_documentEncryption != null && _documentEncryption.HasSignature)
			{
				BuildPageList();

				if (!Pages[0].ContainsKey((int)TAG.Annots))
				{
					_pages[0][(int)TAG.Annots] = new PDFArray(this);
				}

				var annotation = new PDFDict(this);
				annotation.Content = _documentEncryption.CreateFieldReference(writer);
                
				_pages[0][(int)TAG.Annots].AsArray().Add(RegisterDirect(annotation));
			}
            
			writer.WriteHeader();
			writer.BeginObject(_trailer[(int)(TAG.Root)].AsDirect());

			Dalronia.PDF.Input.CosLevel.PDFDict catalog = _trailer[(int)(TAG.Root)].AsDirect().AsDictionary();
			
            writer.BeginDictionary();
			catalog.SaveEntries(writer);

            if (_documentEncryption != null && _documentEncryption.HasSignature)
            {
                _documentEncryption.WriteAcroForm(writer);

                if (_documentEncryption.Settings.CertificationLevel == PdfSignature.CertificationType.DocMDP)
                {
                    _documentEncryption.WritePerms(writer);
                }
            }

			writer.CurrentDictionary.Close();
			writer.EndObject();

			if (_documentEncryption != null)
			{
				// Receives the catalog after it has been written, so any signature data it refers
				// to comes after the catalog object.
				_documentEncryption.SetSignatureData(writer, _trailer[(int)(TAG.Root)].AsDirect());
			}

			if (_trailer.ContainsKey((int)(TAG.Info)))
			{
				var infoData = writer.GetIndirect(_trailer[(int)(TAG.Info)].AsDirect());

				infoData.Saving += CosLevel.PDFDirect.Save;
			}
			// XRefStm is removed from the trailer before it is written.
			_trailer.Remove((int)TAG.XRefStm);

            writer.WriteTrailer(new PdfContentWriter.TrailerAction(_trailer.SaveEntries));

            writer.FlushBuffer();
		}

		internal Trailer Trailer
		{
			get
			{
				return _trailer;
			}
		}

		internal PDFDict Catalog
		{
			get
			{
				return _trailer[(int)TAG.Root].AsDirect() as PDFDict;
			}
		}

		internal Collections.ChainedDictionary<int, CosLevel.PDFObject> Objects
		{
			get
			{
				return _objects;
			}
		}

		/// <summary>
		/// Stores a parsed object and raises _objectCounter past its number; for example, adding
		/// object 40 makes the next new number at least 41. When a placeholder exists for the
		/// number, the object is mapped to that same wrapper so earlier references resolve to it.
		/// </summary>
		internal void Add(int number, CosLevel.PDFObject obj)
		{
			_objects.Add(number, obj);
			if (_objectCounter <= number)
			{
				_objectCounter = number + 1;
			}
			if (!_pendingIndirects.ContainsKey(number))
			{
				_indirects.Add((PDFDirect)(obj), new CosLevel.PDFIndirect((PDFDirect)(obj), number, 0, this, null));
			}
			else
			{
				_indirects.Add((PDFDirect)(obj), _pendingIndirects[number]);
				_pendingIndirects.Remove(number);
			}
		}

		/// <summary>
		/// Reads name/value pairs until &gt;&gt;; a token that is not a name in key position is
		/// dropped. If "stream" follows, the result is a PDFStream that points into the source
		/// stream at the offset and length reported by the lexer.
		/// </summary>
		private PDFObject readDictionary(CosLevel.PDFObject objNumber)
		{
			PDFDict dict = new PDFDict(this);
			while (true)
			{
				getToken(1);
				Token token = _tokens.First;
				_tokens.RemoveFirst();
				getToken(1);
				if (token.Kind == ByteToken.LiteralDictClose)
				{
					break;
				}
				if (token.Kind == ByteToken.LiteralName)
				{
					dict[tags.GetOrAdd(token.value as string)] = GetObject(dict);
				}
			}
			getToken(1);
			if ((_tokens.First.Kind == ByteToken.LiteralKeyword) && (_tokens.First.value.Equals("stream")))
			{
				_tokens.RemoveFirst();
				long offset;
				long length;
				_lexer.GetStreamInfo(out offset, out length);
				return new PDFStream(dict, stream, offset, length, this);
			}
			return dict;
		}

		/// <summary>
		/// Reads values until ], consuming the closing bracket. The array is passed as the
		/// container of each element.
		/// </summary>
		private PDFArray readArray(CosLevel.PDFObject objNumber)
		{
			PDFArray array = new PDFArray(this);
			while (true)
			{
				getToken(1);

				if (_tokens.First.Kind == ByteToken.LiteralArrayClose)
				{
					_tokens.RemoveFirst();
					break;
				}
				array.Add(GetObject(array));
			}
			return array;
		}

		/// <summary>
		/// Release all resources
		/// </summary>
		public void Close()
		{
			if (stream != null)
				stream.Close();
		}

		/// <summary>
		/// Translation table
		/// </summary>
		public CosLevel.TagTable Names
		{
			get
			{
				return tags;
			}
		}

		/// <summary>
		/// Walks a name tree. A node with Names holds a flat [key, value, key, value, …] array,
		/// where each value is a destination array or a dictionary whose D is one. A pair whose
		/// destination contains the page dictionary is removed and its key recorded in
		/// transletions; i is not advanced then, because the next pair shifts into place. Null
		/// values are skipped. Nodes without Names recurse into Kids.
		/// </summary>
		private void FindLinkToFranElementAndRemove(PDFDict catalog, PDFDict destination, List<string> transletions)
		{
			if (catalog.ContainsKey((int)TAG.Names))
			{
				PDFArray array = catalog[(int)TAG.Names].AsArray();
				int i = 0;

				while (i < array.Count)
				{
					PDFArray dest = null;

					if (array[i + 1].AsDirect() is PDFNull) { i += 2; continue; }
					if (array[i + 1].AsDirect() is PDFArray) dest = array[i + 1].AsArray();
					else if (array[i + 1].AsDirect() is PDFDict) dest = array[i + 1].AsDictionary()[(int)TAG.D].AsArray();

					if (dest.Contains(destination))
					{
						transletions.Add(array[i].AsString());

						array.Remove(array[i]);
						array.Remove(array[i]);
					}

					else
					{
						i += 2;
					}
				}
			}
			else
			{
				if (catalog.ContainsKey((int)TAG.Kids))
				{
					foreach (PDFObject d in catalog[(int)TAG.Kids].AsArray())
					{
                        FindLinkToFranElementAndRemove(d.AsDictionary(), destination, transletions);
					}

				}
			}
		}

        /// <summary>
        /// Removes page from document
        /// </summary>
        /// <param name="pageNumber">Page number</param>
        /// <param name="transletions">List of translated link references</param>
		public void RemovePage(int pageNumber, List<string> transletions)
		{
			if (Pages.Count < pageNumber) { return; }
			// Removing links to page in dest dictionary (array)
			// characteristic of last element is 'D'

			PDFDict dict = (PDFDict)(Catalog[(int)TAG.Pages].AsDirect());

			if (Catalog.ContainsKey((int)TAG.Names) && Catalog[(int)TAG.Names].AsDictionary().ContainsKey((int)TAG.Dests))
			{
				FindLinkToFranElementAndRemove(Catalog[(int)TAG.Names].AsDictionary()[(int)TAG.Dests].AsDictionary(), Pages[pageNumber - 1].Dictionary, transletions);
			}

			//  remove page from catalog/outlines
			if (Catalog.ContainsKey((int)TAG.Outlines))
			{
				PDFDict destination = Catalog[(int)TAG.Outlines].AsDictionary();
				
				if( RemovePageFromDestinationDictionary(transletions, destination, Pages[pageNumber - 1].Dictionary))
				{
					Catalog.Remove((int)TAG.Outlines);
				}
			}

			// Only the Count entry of the root Pages dictionary is decremented.
			dict[(int)TAG.Count] = new PDFInteger(dict[(int)TAG.Count].AsInteger() - 1, this);
            Pages[pageNumber - 1].Dictionary.IsIndirect = true;
            Pages.RemoveAt(pageNumber - 1);

			pagesModified = true;
        }

        /// <summary>
        /// Recursively search destination
        /// </summary>
        /// <returns>dictionary may be removed</returns>
        private bool RemovePageFromDestinationDictionary(List<string> transletions, PDFDict dict, PDFDict destination)
        {
            bool result = true;

            if (dict.ContainsKey((int)TAG.First))
            {
                PDFDict currentPage = dict[(int)TAG.First].AsDictionary();

                while (true)
                {
                    if (!RemovePageFromDestinationDictionary(transletions, currentPage, destination))
                    {
                        result = false;
                    }
                    else if (currentPage.ContainsKey((int)TAG.Next))
                    {
                        if (currentPage.ContainsKey((int)TAG.Prev))
                        {
                            currentPage[(int)TAG.Prev].AsDictionary()[(int)TAG.Next] = currentPage[(int)TAG.Next];
                            currentPage[(int)TAG.Next].AsDictionary()[(int)TAG.Prev] = currentPage[(int)TAG.Prev];
                        }
                        else
                        {
                            currentPage[(int)TAG.Next].AsDictionary().Remove((int)TAG.Prev);
                            dict[(int)TAG.First] = currentPage[(int)TAG.Next];
                        }
                    }
                    else if (currentPage.ContainsKey((int)TAG.Prev))
                    {
                        currentPage[(int)TAG.Prev].AsDictionary().Remove((int)TAG.Next);
                        dict[(int)TAG.Last] = currentPage[(int)TAG.Prev];
                    }
                    else
                    {
                        dict.Remove((int)TAG.First);
                        dict.Remove((int)TAG.Last);
                    }
                    if (!currentPage.ContainsKey((int)TAG.Next))
                    {
                        break;
                    }
                    currentPage = currentPage[(int)TAG.Next].AsDictionary();
                }
            }

            if (!result)
                return false;

            if (dict.ContainsKey((int)TAG.Dest))
            {
                if (dict[(int)TAG.Dest] is PDFString)
                {
                    if ((transletions.Contains(dict[(int)TAG.Dest].AsString())))
                        return true;
                }
                // Array == Page
                else if ((dict[(int)TAG.Dest] is PDFArray))
                {
                    if ((dict[(int)TAG.Dest].AsArray().Contains(destination)))
                        return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Assumes ascending 1-based numbers: each removal shifts the later pages down by one, so
		/// the count already removed is subtracted. For example, {2, 4} calls RemovePage(2) and
		/// then RemovePage(3), which is the original page 4. One transletions list is shared by all
		/// the removals.
		/// </summary>
		public void RemovePages(IEnumerable<Int32> collection)
		{

            int index = 0;

            List<string> dest = new List<string>();
			foreach (Int32 removed in collection)
			{
				RemovePage(removed - index, dest);

				index++;
			}
		}

		public void ProcessDocument()
		{
			processor.RemoveScripts(this);
		}

		/// <summary>
		/// FileMode.Create truncates any existing file at path.
		/// </summary>
		public void Save(String path, Log log, PdfOutputSettings settings)
		{
			var file = new FileStream(path, FileMode.Create);
			Save(file, log, settings);
			file.Flush();
			file.Close();
		}

		/// <summary>
		/// A signature is set up only when settings, the certificate path and the password are all
		/// non-empty and the certificate loads; the signer fields are then copied over. The output
		/// goes through an OutputStream with a 1024 argument that also receives the signature, and
		/// it is closed after writing.
		/// </summary>
		public void Save(Stream stream, Log log, PdfOutputSettings settings)
		{
			PdfSignature.SignatureSettings certificateHelper = new PdfSignature.SignatureSettings();
			if ((settings != null) && !String.IsNullOrEmpty(settings.Security.CertificatePath) && !String.IsNullOrEmpty(settings.Security.CertificatePassword) && certificateHelper.LoadCertificate(settings.Security.CertificatePath, settings.Security.CertificatePassword))
			{
                certificateHelper.SignerContactInfo = settings.Security.SignerContactInfo;
                certificateHelper.SignerLocation = settings.Security.SignerLocation;
                certificateHelper.SignerName = settings.Security.SignerName;
                certificateHelper.SigningReason = settings.Security.SigningReason;

				_documentEncryption = new PdfSignature() { Settings = certificateHelper };
			}

			if (pagesModified)
			{
				processor.RebuildPageTree(this, log);
			}

			Stream str = new OutputStream(stream, 1024, _documentEncryption);

			PdfContentWriter writer = new PdfContentWriter(str, settings);

			Save(writer, log);

			str.Flush();
			str.Close();
		}

		/// <summary>
		/// Each entry of collection lists the 1-based pages to keep in one part. A clone receives
		/// the complement for removal; for example, keeping {2, 4} of 5 pages removes [1, 3, 5].
		/// Progress advances 0.2 after the rebuild, then the remaining 0.8 is split evenly, so 4
		/// parts get 0.2 each. After an exception the error is logged, the stage is ended, and the
		/// unfilled slots stay null.
		/// </summary>
		public PDFDocument[] Split(IEnumerable<Int32>[] collection, Log log, Double weight)
		{
			int id = log.StartStage("Document split", weight);
			PDFDocument[] newArray = new PDFDocument[collection.Length];

			try
			{
				if (pagesModified)
				{
					processor.RebuildPageTree(this, log);
				}
				log.AdvanceProgress(0.2);
				double lweight = (0.8) / collection.Length;
				for (int i = 0; i < collection.Length; i++)
				{
					PDFDocument clone = this.Clone() as PDFDocument;
					List<int> page = new List<int>();
					for (int j = 0; j < Pages.Count; j++)
					{
						page.Add(j + 1);
					}
					foreach (Int32 k in collection[i])
					{
						page.Remove(k);
					}
					clone.RemovePages(page);
					newArray[i] = clone;
					log.AdvanceProgress(lweight);
				}
			}
			catch (Exception e)
			{
				log.EndStageWithError(e, id);
			}
			log.EndStage(id);

			return newArray;
		}

		/// <summary>
		/// Rebuilds the page tree if pages were removed, then passes this document and destination
		/// to the processor's merge. Exceptions are logged and not rethrown.
		/// </summary>
		public void Append(PDFDocument destination, Log log, Double weight)
		{
			int id = log.StartStage("Appending document", weight);

			try
			{
				if (pagesModified)
				{
					processor.RebuildPageTree(this, log);
				}

				log.AdvanceProgress(0.2);
				
				processor.MergeDocuments(this, destination, log);
			}
			catch (Exception e)
			{
				log.EndStageWithError(e, id);
			}
			log.EndStage(id);
		}

		/// <summary>
		/// Rebuilds the page tree first, then starts from an empty skeleton and replaces its
		/// trailer with a clone made against the copy, using a fresh number map. The name table is
		/// shared by reference, and the copy's page list is built from the cloned tree.
		/// </summary>
		public Object Clone()
		{
			if (pagesModified)
			{
				processor.RebuildPageTree(this, null);
			}
			PDFDocument copy = new PDFDocument();

			copy.tags = this.tags;
			copy._trailer = new Dalronia.PDF.Input.CosLevel.Trailer(copy);
			PDFDict dict = ((PDFDict)this._trailer.Clone(copy, new Collections.ChainedDictionary<Int32, Int32>()));
			copy._trailer.MergeEntries(dict);
			copy._basepage = new PDFPageNode(copy.Catalog[(int)TAG.Pages].AsDirect() as PDFDict, null, this);

			copy.BuildPageList();

			return copy;
		}
	}
}
