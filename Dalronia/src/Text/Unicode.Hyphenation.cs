/*
 * Loads hyphenation data from embedded assembly resources whose names end in ".hyph" and finds
 * hyphen positions for one word held in a HyphenationWork. The static constructor parses only each
 * resource's header (hyphen character, minimum lengths, letter classes) and keys it by language;
 * the pattern and exception bodies are read under a lock on the first FindBreaks call for that
 * language. FindBreaks first checks that every letter of the word is in the class map. It then
 * takes positions from the exception table, or computes them from overlapping pattern levels,
 * where an odd level allows a break. HyphenationWork carries the word after a leading '.' marker,
 * a per-gap level list and the resulting positions, and Reset clears it between words.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Dalronia.Collections;

namespace Dalronia.Text
{
	partial class Unicode
	{
		public abstract class Hyphenator
		{
			#region Static

			/// <summary>
			/// Keyed by the language taken from the resource name and filled only by the static
			/// constructor. When two resources yield the same key, the one enumerated later
			/// replaces the earlier one.
			/// </summary>
			private static Dictionary<string, HyphenationPattern> patternsByLanguage = new Dictionary<string, HyphenationPattern>();

			private Hyphenator()
			{
			}

			/// <summary>
			/// Загрузка списка паттернов из ресурсов сборки
			/// </summary>
			static Hyphenator()
			{
				string language;
				int dot;
				Assembly assembly = Assembly.GetExecutingAssembly();
				// Only the header of each resource is parsed here; the pattern and exception
				// bodies stay in the assembly until LoadPatterns first needs them.
				foreach( string resource in assembly.GetManifestResourceNames() )
				{
					if( resource.EndsWith( ".hyph" ) )
					{
						// Strips the five-character ".hyph" suffix and keeps the text after the
						// last dot, so "A.B.xx.hyph" gives "xx"; a name with no other dot keeps
						// its whole stem.
						language = resource.Remove( resource.Length - 5, 5 );
						dot = language.LastIndexOf( '.' );
						if( dot >= 0 )
							language = language.Substring( dot + 1 );

						// Parse returns null when the first element is not a non-empty
						// hyphenation-info, and such resources are left out of the map.
						HyphenationPattern pattern = HyphenationPattern.Parse( assembly, resource );
						if( pattern != null )
							patternsByLanguage[ language ] = pattern;
					}
				}
			}

			/// <summary>
			/// Does nothing for a null source or one whose HasData is false; otherwise it passes
			/// the work and both minimum lengths to FindBreaks on the source's Dictionary.
			/// </summary>
			public static void ApplyPatterns( HyphenationWork work, Dalronia.Text.HyphenationPattern source, int leftMin, int rightMin )
			{
				if( source == null )
					return;

				if( source.HasData )
					source.Dictionary.FindBreaks( work, leftMin, rightMin );
			}

			/// <summary>
			/// Возвращает символ переноса для первого найденного языка
			/// </summary>
			public static int GetHyphenChar( ICollection<string> languages )
			{
				// A null list, or a list with no loaded language, falls back to 0x2010. Otherwise
				// the first language in enumeration order that has a pattern wins: for ["xx",
				// "yy"] with only "yy" loaded, yy's HyphenChar is returned, widened from char to
				// int.
				if( languages == null )
					return 0x2010;

				foreach( string language in languages )
				{
					HyphenationPattern pattern;
					if( patternsByLanguage.TryGetValue( language, out pattern ) && pattern != null )
						return pattern.HyphenChar;
				}

				return 0x2010;
			}

			/// <summary>
			/// Получить список языков и строки классов букв
			/// </summary>
			public static Dictionary<string, string> GetClassMap()
			{
				// Builds a new dictionary on each call, so callers can change it without touching
				// the loaded patterns. A value is null for a resource whose header had no classes
				// element.
				Dictionary<string, string> result = new Dictionary<string, string>();
				foreach( string lang in patternsByLanguage.Keys )
					result[lang] = patternsByLanguage[ lang ].Classes;
				return result;
			}
			#endregion Static

			/// <summary>
			/// Holds one language's data. Parse fills the header fields and, when a patterns
			/// element exists, ResourceName; LoadPatterns later fills PatternTrie and Exceptions
			/// from that resource and clears ResourceName.
			/// </summary>
			internal class HyphenationPattern
			{
				#region Data

				/// <summary>
				/// Паттерны переносов
				/// </summary>
				internal StringSegmentTable<int[]> PatternTrie;
				/// <summary>
				/// Ресурс, из которого загружаются паттерны и исключения
				/// </summary>
				internal string ResourceName;
				/// <summary>
				/// Таблица приведения букв к основной форме
				/// </summary>
				internal Dictionary<char, char> LetterMap;
				/// <summary>
				/// Алфавит языка
				/// </summary>
				internal string Classes;
				/// <summary>
				/// Исключения: слово и позиции переносов
				/// </summary>
				internal StringSegmentTable<int[]> Exceptions = new StringSegmentTable<int[]>();
				/// <summary>
				/// Минимальное количество символов до переноса
				/// </summary>
				internal int LeftMin = 2;
				/// <summary>
				/// Минимальное количество символов после переноса
				/// </summary>
				internal int RightMin = 2;
				/// <summary>
				/// Символ переноса
				/// </summary>
				internal char HyphenChar = '-';

				#endregion Data

				#region Privates

				/// <summary>
				/// Reads only the direct children of the root element. Any child not matched below
				/// has its content skipped, so nested elements never reach this switch.
				/// </summary>
				public static HyphenationPattern Parse( Assembly assembly, string resourceName )
				{
					using( Stream stream = assembly.GetManifestResourceStream( resourceName ) )
					{
						var reader = new XmlTextReader( stream );
						// With no resolver, the reader does not fetch external DTDs or entities
						// that the resource references.
						reader.XmlResolver = null;
						// Skips the XML declaration, comments and whitespace up to the first
						// element; an empty stream ends the loop with Read returning false, and
						// Parse then returns null.
						while( reader.NodeType != XmlNodeType.Element )
							if( !reader.Read() )
								break;

						if( reader.NodeType == XmlNodeType.Element &&
						    reader.LocalName == "hyphenation-info" && !reader.IsEmptyElement )
						{
							var pattern = new HyphenationPattern();
							var read = reader.Read();
							while( read )
								switch( reader.NodeType )
								{
									case XmlNodeType.Element:
										switch( reader.LocalName )
										{
											case "hyphen-char":
												var hyphenChar = reader.GetAttribute( "value" );
												if( hyphenChar != null )
													pattern.HyphenChar = hyphenChar[0];
												break;

											case "hyphen-min":
												var minValue = reader.GetAttribute( "before" );
												if( minValue != null )
													pattern.LeftMin = Int32.Parse( minValue );
												minValue = reader.GetAttribute( "after" );
												if( minValue != null )
													pattern.RightMin = Int32.Parse( minValue );
												break;

											case "classes":
												// ReadString consumes the element's text and stops
												// on its end tag, so Read moves past that tag;
												// continue bypasses the generic skip-and-read below.
												pattern.ParseClasses( reader.ReadString() );
												read = reader.Read();
												continue;

											case "patterns":
												// Only the name is kept. The body is skipped here
												// and read again from the same resource by
												// LoadPatterns on first use.
												pattern.ResourceName = resourceName;
												reader.Skip();
												read = reader.Read();
												continue;
										}
										// Elements with content have it skipped, so the loop stays
										// at the root's child level.
										if( !reader.IsEmptyElement )
											reader.Skip();
										read = reader.Read();
										break;

									// Because every child is consumed whole, the first end tag met
									// here closes hyphenation-info.
									case XmlNodeType.EndElement:
										read = false;
										reader.Read();
										break;

									default:
										read = reader.Read();
										break;
								}
							// A pattern is returned even without classes or patterns elements;
							// LetterMap and PatternTrie then stay null.
							return pattern;
						}
					}
					return null;
				}

				/// <summary>
				/// Expects work.Word to hold a word between '.' markers, as Hyphenate builds it.
				/// Only indices 1 to Length-2 are checked, so for ".abc." (Length 5) the letters at
				/// 1..3 must all be in LetterMap, or nothing is added.
				/// </summary>
				public void FindBreaks( HyphenationWork work, int leftMin, int rightMin )
				{
					LoadPatterns(); // Отложенная загрузка паттернов из ресурсов
					for( var i = 1; i < work.Word.Length - 1; i++ )
						if( !LetterMap.ContainsKey( work.Word.Buffer[ i ] ) )
							return;

					int[] hyp;
					// The whole buffer, markers included, is the key, which matches the ".word."
					// form in which exceptions are stored. A hit replaces the pattern computation.
					if( Exceptions.TryGetValue( work.Word.Buffer, 0, work.Word.Length, out hyp ) )
						work.HyphenPositions.AddRange( hyp );
					else
						ComputeLevels( work, work.Word, leftMin, rightMin );
				}

				/// <summary>
				/// Levels[j] holds the value for the gap after buffer character j, so a break at
				/// gap j leaves j letters before it.
				/// </summary>
				private void ComputeLevels( HyphenationWork work, TextBuilder word, int leftMin, int rightMin )
				{
					// Levels only grows here. Reset zeroes the slots the previous word used, so
					// old values do not carry over to the next word.
					for( var j = work.Levels.Count; j < work.Word.Length; j++ )
						work.Levels.Add( 0 );

					// Every substring of the buffer, markers included, is tried against the trie.
					// A hit of length l supplies l+1 values, with value m going to the gap before
					// character k+m, and the highest value per gap is kept; gaps outside
					// 0..Length-2 are dropped.
					for( var k = 0; k < work.Word.Length; k++ )
						for( var l = 1; l <= work.Word.Length - k; l++ )
						{
							int[] levels;
							if( PatternTrie.TryGetValue( word.Buffer, k, l, out levels ) )
								for( var m = 0; m <= l; m++ )
									if(k - 1 + m >= 0 && k - 1 + m < work.Word.Length - 1)
										work.Levels[k - 1 + m] = Math.Max( work.Levels[k - 1 + m], levels[m] );
						}

					// Odd levels mark breaks. For ".abcdef." (Length 8) with leftMin 2 and
					// rightMin 2, i runs from 2 to 4, so at least two letters stay on each side; i
					// is the number of letters before the break.
					for( var i = leftMin; i < work.Word.Length - rightMin - 1; i++ )
						if( work.Levels[ i ] % 2 == 1 )
							work.HyphenPositions.Add( i );
				}

				/// <summary>
				/// Отложенная загрузка паттернов и исключений из ресурса.
				/// </summary>
				private void LoadPatterns()
				{
					// The first check lets calls after loading skip the lock. Clearing
					// ResourceName once parsing finishes marks the data as loaded for both checks.
					if( ResourceName != null )
					{
						lock( this )
						{
							if( ResourceName != null ) // Повторная проверка под блокировкой
							{
								using( var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream( ResourceName ) )
								{
									var reader = new XmlTextReader( stream );
									reader.XmlResolver = null;
									while( reader.NodeType != XmlNodeType.Element )
										if( !reader.Read() )
											break;

									if( reader.NodeType == XmlNodeType.Element &&
									    reader.LocalName == "hyphenation-info" && !reader.IsEmptyElement )
									{
										var read = reader.Read();
										while( read )
											switch( reader.NodeType )
											{
												case XmlNodeType.Element:
													switch( reader.LocalName )
													{
														case "patterns":
															// ReadString returns the whole element text, which
															// ParsePatterns turns into a new PatternTrie.
															ParsePatterns( reader.ReadString() );
															read = reader.Read();
															break;

														case "exceptions":
															// The buffer starts with '.' and a closing '.' is
															// added per word, so keys take the ".word." form
															// that FindBreaks looks up. A break is recorded as
															// the number of letters so far: with '-' as
															// HyphenChar, "ab-cd " stores ".abcd." with [2].
															var buffer = new TextBuilder();
															buffer.Append( "." );
															var tmp = new int[100];
															int index = 0;
															if( !reader.IsEmptyElement )
															{
																read = reader.Read();

																while( read )
																{
																	switch( reader.NodeType )
																	{
																		case XmlNodeType.Text:
																		case XmlNodeType.CDATA:
																		case XmlNodeType.Whitespace:
																		case XmlNodeType.SignificantWhitespace:
																			string text = reader.Value;
																			for( int i = 0; i < text.Length; i++ )
																			{
																				var ch = text[i];
																				switch( ch )
																				{
																					case '\t':
																					case '\n':
																					case '\r':
																					case ' ':
																						// A length above 1 means at least one letter was
																						// collected, so runs of whitespace store nothing. A
																						// repeated word replaces its earlier positions.
																						if( buffer.Length > 1 )
																						{
																							var values = new int[index];
																							// BlockCopy counts bytes, hence four per int; only
																							// the first index entries of the scratch array are
																							// copied.
																							Buffer.BlockCopy( tmp, 0, values, 0, 4 * index );
																							buffer.Append( '.' );
																							Exceptions[buffer.ToString()] = values;
																						}
																						buffer.Length = 1;
																						index = 0;
																						break;
																					default:
																						if( ch == HyphenChar )
																							tmp[index++] = buffer.Length - 1;
																						else
																							buffer.Append( ch );
																						break;
																				}
																			}
																			read = reader.Read();
																			break;

																		case XmlNodeType.Element:
																			// A hyphen element marks a break at the current
																			// letter count, just as HyphenChar does inside the
																			// text.
																			if( reader.LocalName == "hyphen" )
																				tmp[index++] = buffer.Length - 1;
																			if( !reader.IsEmptyElement )
																				reader.Skip();
																			read = reader.Read();
																			break;

																		// The exceptions end tag stops this inner loop, and
																		// the Read after it moves past that tag.
																		case XmlNodeType.EndElement:
																			read = false;
																			break;

																		default:
																			read = reader.Read();
																			break;
																	}
																}
															}
															read = reader.Read();
															break;

														default:
															if( !reader.IsEmptyElement )
																reader.Skip();
															read = reader.Read();
															break;
													}
													break;

												case XmlNodeType.EndElement:
													read = false;
													reader.Read();
													break;

												default:
													read = reader.Read();
													break;
											}
									}
								}
								ResourceName = null;
							}
						}
					}
				}

				/// <summary>
				/// Pattern text is letters and digits separated by any other character. Each digit
				/// is the level of the gap before the next letter, and a missing digit means 0:
				/// "1ab2c " stores key "abc" with [1, 0, 2, 0], one value more than letters.
				/// IsLetter reads LetterMap, so the classes must already be parsed, which Parse
				/// does before LoadPatterns runs.
				/// </summary>
				private void ParsePatterns( string source )
				{
					if( source == null )
						return;

					PatternTrie = new StringSegmentTable<int[]>();
					var levels = new int[20];
					int levelCount = 0;
					var letters = new char[20];
					int letterCount = 0;
					bool afterLetter = true;
					for( int i = 0; i < source.Length; i++ )
					{
						var ch = source[i];
						if( IsDigit( ch ) )
						{
							levels[levelCount++] = ( ch - '0' );
							afterLetter = false;
						}
						else if( IsLetter( ch ) )
						{
							if( afterLetter )
								levels[levelCount++] = 0;
							afterLetter = true;
							letters[letterCount++] = ch;
						}
						else
						{
							if( letterCount > 0 )
							{
								if( afterLetter )
									levels[levelCount++] = 0;

								var values = new int[levelCount];
								Buffer.BlockCopy( levels, 0, values, 0, 4 * levelCount ); // copy the values to a smaller array
								PatternTrie[new string( letters, 0, letterCount )] = values;
							}
							levelCount = 0;
							letterCount = 0;
							afterLetter = true;
						}
					}
				}

				/// <summary>
				/// Алфавит языка
				/// </summary>
				private void ParseClasses( string source )
				{
					// Groups are separated by whitespace. The first character of a group is its
					// base form, every character of the group maps to it, and the base forms are
					// collected in order: "Aa Bb " maps A and a to A and B and b to B, and gives
					// Classes "AB".
					if( source == null )
						return;

					LetterMap = new Dictionary<char, char>();
					var acAlphabet = new System.Text.StringBuilder();
					var acTrans = new char[4];
					int count = 0;
					char ch;
					for( int i = 0; i < source.Length; i++ )
					{
						ch = source[ i ];
						switch( ch )
						{
							case '\t':
							case '\n':
							case '\r':
							case ' ':
								if( count > 0 )
								{
									for( int k = 0; k < count; k++ )
										LetterMap[acTrans[k]] = acTrans[0];

									acAlphabet.Append( acTrans[0] );
									count = 0;
								}
								break;

							default:
								acTrans[count++] = ch;
								break;
						}
					}
					Classes = acAlphabet.ToString();
				}

				/// <summary>
				/// Это ли буква в слоге?
				/// </summary>
				private bool IsLetter( char ch )
				{
					// '.' counts as a letter, so patterns can include the word-edge markers.
					return ( LetterMap.ContainsKey( ch ) || ch == '.' ) ? true : false;
				}

				private static bool IsDigit( char ch )
				{
					return ( ( ( ( ch >= '0' ) && ( ch <= '9' ) ) ) ? true : false );
				}
				#endregion Privates
			}
		}

		/// <summary>
		/// Слово для расстановки переносов.
		/// </summary>
		public class HyphenationWork
		{
			#region Data

			/// <summary>
			/// Позиции переносов
			/// </summary>
			internal List<int> HyphenPositions = new List<int>();

			/// <summary>
			/// Слово
			/// </summary>
			internal TextBuilder Word = new TextBuilder();

			/// <summary>
			/// Уровни паттернов
			/// </summary>
			internal List<int> Levels = new List<int>();

			#endregion

			#region Constructor

			/// <summary>
			/// The leading '.' marker is kept by Reset, so each word is appended after it.
			/// </summary>
			public HyphenationWork()
			{
				Word.Append( "." );
			}

			public void Reset()
			{
				// Zeroes only the slots that ComputeLevels can have written for the current word
				// (0 to Length-2), then truncates the word back to the marker. Levels keeps its
				// count for reuse.
				for( int i = 0; i < Word.Length - 1 && i < Levels.Count; i++ )
					Levels[ i ] = 0;
				Word.Length = 1;
				HyphenPositions.Clear();
			}

			#endregion
		}

		/// <summary>
		/// ApplyTailoring reads these per code point: Ignore rewrites the character's own break
		/// flags to WordBreak, and Allow does the same to the character before it.
		/// </summary>
		public enum BreakMode
		{
			Ignore = 0,
			Allow = 1,
		}
	}
}
