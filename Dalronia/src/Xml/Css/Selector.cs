/*
 * Matches CSS-style selectors against IXmlNode trees and gathers the attribute values that matched
 * rules assign. A ComplexSelector keeps its simple selectors and Combinator items in source order.
 * Its Matches tests the rightmost run against the node, then steps left across each combinator to
 * the parent, an ancestor or an earlier sibling, asking every IContentMatcher in each run. Weight
 * counts those items into a Specificity, which SelectorEntry.CompareTo uses, with Position
 * breaking ties, to sort entries. AttributeSet collects values per target (the element itself,
 * before, after, first line), with a pending layer that MergePending folds into the committed one.
 */
using System;
using Dalronia.Xml.Collections;

namespace Dalronia.Xml.Css
{
	/// <summary>
	/// Pairs a ComplexSelector with optional before and after attribute collections, and sorts by
	/// the selector's specificity, then by Position.
	/// </summary>
	internal class SelectorEntry : System.IComparable
	{
		private readonly ComplexSelector selector;
		private AttributeCollection2 afterSet; 
		private AttributeCollection2 beforeSet;
		private int priority;

		/// <summary>
		/// Tie-breaker for CompareTo when weights are equal; neither constructor sets it, so it is
		/// 0 until a caller assigns it.
		/// </summary>
		internal int Position;

		/// <summary>
		/// The selector must not be null; the two collections may be null and are stored as given,
		/// not cloned as SetCollection does.
		/// </summary>
		internal SelectorEntry(ComplexSelector selector, AttributeCollection2 beforeSet, AttributeCollection2 afterSet)
		{
			if (object.ReferenceEquals(selector, null))
				throw new ArgumentNullException("selector");

			this.selector = selector;
			this.afterSet = afterSet;
			this.beforeSet = beforeSet;
		}

		internal SelectorEntry(ComplexSelector selector) : this(selector, null, null)
		{
		}


		public AttributeCollection2 AfterSet
		{
			get { return afterSet; }
		}

		public AttributeCollection2 BeforeSet
		{
			get { return beforeSet; }
		}

		/// <summary>
		/// A null collection leaves the current set unchanged. Otherwise the entry keeps a clone,
		/// so later changes to the caller's collection do not reach it; before chooses which of the
		/// two sets is replaced.
		/// </summary>
		public void SetCollection(AttributeCollection2 collection, bool before)
		{
			if(collection == null)
				return;

			if(before)
				beforeSet = collection.Clone();
			else
				afterSet = collection.Clone();
		}

		public ComplexSelector Selector
		{
			get { return selector; }
		}

		
		public int Priority
		{ 
			get { return priority; }
			set { priority = value; }
		}

		
		#region IComparable Members

		/// <summary>
		/// Orders by Weight first, so a more specific selector sorts after a less specific one; for
		/// equal weights the smaller Position comes first. Example: two entries weighing Ids=0,
		/// Classes=1, Types=0 with Positions 4 and 7 give 4 - 7 = -3. obj must be a SelectorEntry
		/// or the cast throws InvalidCastException, and Priority takes no part.
		/// </summary>
		public int CompareTo(Object obj)
		{
			SelectorEntry other = (SelectorEntry)obj;
			int result = selector.Weight.CompareTo(other.selector.Weight);
			if (result != 0)
				return result;
			return Position - (other).Position;
		}

		#endregion

		public override string ToString()
		{
			return selector.ToString();
		}
	}

	/// <summary>
	/// A sequence of simple selectors and Combinator items in source order, plus the media flags it
	/// applies under and the targets its attributes go to.
	/// </summary>
	internal class ComplexSelector
	{
		private readonly IContentMatcher[] items;
		private PrintFlags origin;
		private readonly MatchFlags targets;


		internal ComplexSelector(IContentMatcher[] selectorItems, PrintFlags origin, MatchFlags targets)
		{
			if (object.ReferenceEquals(selectorItems, null))
				throw new System.ArgumentNullException("selectorItems");

			items = selectorItems;
			this.origin = origin;
			// A caller that gives no targets gets MatchFlags.None, the flag that
			// AttributeSet.AddToTarget tests first.
			this.targets = (targets == 0) ? MatchFlags.None : targets;
		}

		/// <summary>
		/// The media the selector applies to (the origin it was created with).
		/// </summary>
		public PrintFlags Media
		{
			get { return origin; }
			set { origin = value; }
		}

		/// <summary>
		/// Concatenates each item's text; the spaces around relations come from
		/// Combinator.ToString, such as " &gt; " for a child combinator.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			foreach (IContentMatcher item in items)
				builder.Append(item.ToString());
			return builder.ToString();
		}

		/// <summary>
		/// The specificity is recomputed on every read. Each simple selector counts once in one
		/// bucket: ids, then class-like kinds, then types. :not adds the weight of its inner
		/// selector and nothing for itself. Nth pseudo-classes count as classes, pseudo-elements as
		/// types, and combinators add nothing. For example, "div.a &gt; #x:first-child" weighs
		/// Ids=1, Classes=2, Types=1.
		/// </summary>
		public Specificity Weight
		{
			get
			{
				Specificity weight = new Specificity();
				foreach (IContentMatcher item in items)
				{
					switch(item.Kind)
					{
					case TokenKind.Id:
							weight.Ids++;
							break;

					case TokenKind.Attribute:
					case TokenKind.Class:
					case TokenKind.PseudoClass:
					case TokenKind.Lang:
					case TokenKind.NthPseudoClass:
							weight.Classes++;
							break;

					case TokenKind.PseudoElement:
					case TokenKind.Type:
                            weight.Types++;
							break;

					// NotSelector refuses combinators, pseudo-elements and nested negations, so
					// the inner switch covers only kinds it can hold; an inner kind not listed
					// adds nothing. AltLink items fall through the outer switch and add nothing
					// either.
					case TokenKind.Negation:
						switch(((NotSelector) item).InnerKind)
						{
						case TokenKind.Id:
							weight.Ids++;
							break;

						case TokenKind.Attribute:
						case TokenKind.Class:
						case TokenKind.PseudoClass:
						case TokenKind.Lang:
						case TokenKind.NthPseudoClass:
							weight.Classes++;
							break;

						case TokenKind.Type:
							weight.Types++;
							break;
						}

						
						break;
					}
				}
				return weight;
			}
		}

		public IContentMatcher[] Items
		{
			get { return items; }
		}

		/// <summary>
		/// Same field as Media; setting either one changes which flags Matches accepts.
		/// </summary>
		public PrintFlags Origin
		{
			get { return origin; }
			set { origin = value; }
		}

		public MatchFlags Targets
		{
			get { return targets; }
		}


		/// <summary>
		/// An empty selector matches every node, even when its media do not overlap flags.
		/// Otherwise origin and flags must share at least one bit, and matching starts with the
		/// last item, the subject of the selector.
		/// </summary>
		public bool Matches(IXmlNode node, PrintFlags flags)
		{
			if (items.Length == 0)
				return true;

			if ((origin & flags) != 0)
				return MatchesFrom(node, items.Length - 1);

			return false;
		}

		/// <summary>
		/// Tests items from index leftwards against node. Example for "div &gt; p" stored as [div,
		/// Child, p]: from index 2, p is pushed and the loop stops at the combinator at 1; p must
		/// match node, then the Child case calls MatchesFrom(node.Parent, 0), which matches div
		/// against the parent, reaches index -1 and returns true.
		/// </summary>
		private bool MatchesFrom(IXmlNode node, int index)
		{
			// Running off the tree fails the match; the Child and Descendant cases rely on this
			// instead of checking Parent themselves.
			if (object.ReferenceEquals(node, null))
				return false;

			// Gathers the run of simple selectors between the previous combinator and index; all
			// of them must match the same node. A stack enumerates in reverse push order, so the
			// items are tested left to right as written.
			System.Collections.Generic.Stack<IContentMatcher> stack = new System.Collections.Generic.Stack<IContentMatcher>();

			for(; index >= 0; index--)
			{
				if(items[index].Kind == TokenKind.Combinator)
					break;
				
				stack.Push(items[index]);
			}

			foreach(IContentMatcher item in stack)
			{
				if(!item.Matches(node))
					return false;
			}

			// Every item down to the first has been consumed and every run matched.
			if (index == -1)
				return true;


			// The loop only stops early on an item of Combinator kind; the cast guards an item
			// that reports that kind without being a Combinator.
			Combinator combinator = items[index] as Combinator;
			if(combinator == null)
				return false;

			// Moves index past the combinator so the recursive call starts with the run to its
			// left.
			index--;
			int siblingIndex;

			switch(combinator.Combinator2)
			{
			case RenderState.Child:
				return MatchesFrom(node.Parent, index);

			// Tries the parent, then the grandparent and so on; the first ancestor on which the
			// rest of the selector matches ends the search. Past the root, MatchesFrom(null)
			// returns false and node becomes null, ending the loop.
			case RenderState.Descendant:
				while(node != null)
				{
					if (MatchesFrom(node.Parent, index))
						return true;

					node = node.Parent;
				}
				break;

			// Scans earlier siblings from the nearest one backwards, so any preceding sibling may
			// satisfy the left side.
			case RenderState.GeneralSibling:
				if (object.ReferenceEquals(node.Parent, null))
					return false;

				siblingIndex = node.Parent.Children3.IndexOf(node) - 1;
				for (; siblingIndex >= 0; siblingIndex--)
					if (MatchesFrom(node.Parent.Children3[siblingIndex], index))
						return true;
				break;

			// Only the immediately preceding sibling is tried; a first child fails at once.
			case RenderState.AdjacentSibling:
				if (object.ReferenceEquals(node.Parent, null))
					return false;

				siblingIndex = node.Parent.Children3.IndexOf(node) - 1;
				if (siblingIndex < 0)
					return false;
				return MatchesFrom(node.Parent.Children3[siblingIndex], index);

			default:
				return false;
			}

			return false;
		}
	}

	/// <summary>
	/// Selector specificity as three counts compared in the order ids, classes, types; a higher
	/// count in an earlier field wins whatever the later fields hold.
	/// </summary>
	internal struct Specificity
	{
		public byte Ids;
		public byte Classes;
		public byte Types;
		/// <summary>
		/// Example: Ids=0, Classes=5, Types=0 against Ids=1, Classes=0, Types=0 returns -1 at the
		/// first test because 0 &lt; 1; only equal Ids and Classes let Types decide.
		/// </summary>
		public int CompareTo(Specificity weight)
		{
			if (Ids < weight.Ids) return -1;
			if (Ids > weight.Ids) return 1;

			if (Classes < weight.Classes) return -1;
			if (Classes > weight.Classes) return 1;

			if (Types < weight.Types) return -1;
			if (Types > weight.Types) return 1;

			return 0;
		}
	}

	/// <summary>
	/// Matches an element by local name and namespace; a null name acts as the universal selector
	/// and accepts any local name.
	/// </summary>
	internal class TypeSelector : IContentMatcher
	{
		private readonly Tag name;
		private readonly Tag namespaceUri;
		private readonly RangeKind rangeKind;
		private readonly string prefix;

		/// <summary>
		/// prefix is used only by ToString; matching depends on name, namespaceUri and rangeKind.
		/// </summary>
		internal TypeSelector(Tag name, Tag namespaceUri, RangeKind rangeKind, string prefix)
		{
			this.name = name;
			this.namespaceUri = namespaceUri;
			this.rangeKind = rangeKind;
			this.prefix = prefix;
		}


		public Tag Name
		{
			get { return name; }
		}

		public Tag NamespaceURI
		{
			get { return namespaceUri; }
		}
		public RangeKind NamespaceMatch
		{
			get { return rangeKind; }
		}

		public TokenKind Kind
		{
			get { return TokenKind.Type; }
		}


		public bool Matches(IXmlNode node)
		{
			if (node == null)
				return false;

			// The local name is compared by reference, not by text, so only the same Tag instance
			// matches, and a Tag whose Code is 0 never matches even when it is that instance.
			if (!object.ReferenceEquals(name, null))
				if (!object.ReferenceEquals(name, node.Name.LocalName) || name.Code == 0)
					return false;

			// RangeKind.None requires the element to have no namespace or one whose text is empty;
			// RangeKind.Tag requires the very namespace object given to the constructor;
			// RangeKind.Any and any other value skip the namespace test.
			switch (rangeKind)
			{
				case RangeKind.None:
					if (!object.ReferenceEquals(node.Name.Namespace, null) && !string.IsNullOrEmpty(node.Name.Namespace.ToString()))
						return false;
					break;

				case RangeKind.Tag:
					if (object.ReferenceEquals(node.Name.Namespace, null) || !object.ReferenceEquals(node.Name.Namespace, namespaceUri))
						return false;
					break;
			}

			return true;
		}

		/// <summary>
		/// Renders namespace|name with "*" for a missing name: None yields "|name", Any yields
		/// "*|name", and Tag writes prefix when there is one. An unknown rangeKind renders "#ERR".
		/// </summary>
		public override string ToString()
		{
			switch (rangeKind)
			{
				case RangeKind.None:
					if (name == null)
						return "|*";
					return string.Format("|{0}", name);

				case RangeKind.Tag:
					if (name == null)
					{
						if (prefix == null)
							return "d-ns|*";
						return string.Format("{0}|*", prefix);
					}
					else
					{
						if (prefix == null)
							return string.Format("d-ns|{0}", name);
						return string.Format("{0}|{1}", prefix, name);
					}

				case RangeKind.Any:
					if (name == null)
						return "*|*";
					return string.Format("*|{0}", name);

				default:
					return "#ERR";
			}
		}
	}

	/// <summary>
	/// Tests one attribute, looked up by name.Code, against value with the CSS-style operator held
	/// in matchType.
	/// </summary>
	internal class AttributeSelector : IContentMatcher
	{
		private readonly Tag name;
		private readonly string value;
		private readonly StringMatch matchType;


		internal AttributeSelector(Tag name, string value, StringMatch matchType)
		{
			this.name = name;
			this.value = value;
			this.matchType = matchType;
		}


		public Tag Name
		{
			get { return name; }
		}

		public TokenKind Kind
		{
			get { return TokenKind.Attribute; }
		}


		public bool Matches(IXmlNode node)
		{
			if (node == null)
				return false;

			Dalronia.Xml.Attributes.IAttributeValue aValue = node.Attributes.Get(name.Code);
			// A missing attribute fails every operator, Exists included.
			if (aValue == null)
				return false;

			string v = aValue.ToString();
			switch (matchType)
			{
				case StringMatch.DashMatch:
					// The attribute value must equal the value, or start with the value followed
					// by a hyphen.
					if (v == value || v.StartsWith(string.Format("{0}-", value)))
						return true;

					return false;

				case StringMatch.StartsWith:
					if (v.StartsWith(value))
						return true;

					return false;

				case StringMatch.Exists:
					return true;

				case StringMatch.EndsWith:
					if (v.EndsWith(value))
						return true;

					return false;

				// Word match: the value must appear as a whole space-delimited word, and
				// Regex.Escape keeps its characters literal. Example: value "b" matches "a b c"
				// through " b " and "b" alone through "^b$", but not "ab c". Only the space
				// character delimits; a tab does not.
				case StringMatch.Includes:
					System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(string.Format("(^{0} )|( {0} )|( {0}$)|(^{0}$)", System.Text.RegularExpressions.Regex.Escape(value)));
					if (regex.IsMatch(v))
						return true;

					return false;

				case StringMatch.Exact:
					if (v == value)
						return true;

					return false;

				case StringMatch.Contains:
					if (v.IndexOf(value) > -1)
						return true;

					return false;
			}

			// Reached only for a matchType outside the seven cases handled above.
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Values are written without quotes, and an unknown matchType renders "[#ERROR]".
		/// </summary>
		public override string ToString()
		{
			switch (matchType)
			{
				case StringMatch.DashMatch:
					return string.Format("[{0}|={1}]", name, value);

				case StringMatch.StartsWith:
					return string.Format("[{0}^={1}]", name, value);

				case StringMatch.Exists:
					return string.Format("[{0}]", name);

				case StringMatch.EndsWith:
					return string.Format("[{0}$={1}]", name, value);

				case StringMatch.Includes:
					return string.Format("[{0}~={1}]", name, value);

				case StringMatch.Exact:
					return string.Format("[{0}={1}]", name, value);

				case StringMatch.Contains:
					return string.Format("[{0}*={1}]", name, value);
			}

			return "[#ERROR]";
		}
	}

	/// <summary>
	/// One relation between compound selectors (child, descendant, general or adjacent sibling),
	/// which ComplexSelector.MatchesFrom walks.
	/// </summary>
	internal class Combinator : IContentMatcher
	{
		private readonly RenderState combinator;


		internal Combinator(RenderState combinator)
		{
			this.combinator = combinator;
		}


		public TokenKind Kind
		{
			get { return TokenKind.Combinator; }
		}

		public RenderState Combinator2
		{
			get { return combinator; }
		}


		/// <summary>
		/// ComplexSelector.MatchesFrom stops at combinators without calling Matches, and
		/// NotSelector refuses to wrap one, so neither of those classes reaches this path.
		/// </summary>
		public bool Matches(IXmlNode node)
		{
			throw new XmlParseException("This can't be invoked!");
		}

		public override string ToString()
		{
			switch (combinator)
			{
				case RenderState.Child:
					return " > ";

				case RenderState.Descendant:
					return " ";

				case RenderState.GeneralSibling:
					return " ~ ";

				case RenderState.AdjacentSibling:
					return " + ";
			}

			return " #ERR# ";
		}
	}


	/// <summary>
	/// Matches when the attribute read through classTag holds className as one of its
	/// space-separated words.
	/// </summary>
	internal class ClassSelector : IContentMatcher
	{
		private readonly string className;
		private readonly Tag classTag;

        internal ClassSelector(string className, Tag classTag)
		{
			// Both the name and the attribute tag are required; an empty name or a null tag
			// throws.
			if (string.IsNullOrEmpty(className) || object.ReferenceEquals(classTag, null))
				throw new System.ArgumentException("cssClass or classTag");

			this.className = className;
			this.classTag = classTag;
		}

        public TokenKind Kind
		{
            get { return TokenKind.Class; }
		}

		public string ClassName
		{
            get { return className; }
		}

        public bool Matches(IXmlNode node)
		{
            if (node == null)
				return false;

			Dalronia.Xml.Attributes.IAttributeValue aValue = node.Attributes.Get(classTag, null);
			if (aValue != null)
			{
				string s = aValue.ToString();
				// Splits on the space character only, so "a  b" yields an empty entry between the
				// words, which never equals the non-empty className; other whitespace stays inside
				// a word.
				string[] value = s.Split(new char[]{' '});

				foreach(string c in value)
				{
					if(c == className)
						return true;
				}

				return false;
			}

			return false;
		}

        public override string ToString()
		{
			return string.Format(".{0}", className);
		}
	}

	/// <summary>
	/// Matches when the attribute named by idTag equals id exactly, with ordinal, case-sensitive
	/// string equality.
	/// </summary>
	internal class IdSelector : IContentMatcher
	{
		private readonly string id;
		private readonly Tag idTag;


		internal IdSelector(string id, Tag idTag)
		{
			if (string.IsNullOrEmpty(id) || object.ReferenceEquals(idTag, null))
				throw new System.ArgumentException("id or idTag");

			this.id = id;
			this.idTag = idTag;
		}


		public TokenKind Kind
		{
			get { return TokenKind.Id; }
		}

		public string IdValue
		{
			get { return id; }
		}


		public bool Matches(IXmlNode node)
		{
			if (node == null)
				return false;

			Dalronia.Xml.Attributes.IAttributeValue aValue = node.Attributes.Get(idTag, null);
			if (aValue != null)
			{
				string v1 = aValue.ToString();
				if (v1 == id)
					return true;

				return false;
			}

			return false;
		}

		public override string ToString()
		{
			return string.Format("#{0}", id);
		}
	}


	/// <summary>
	/// Pseudo-classes without arguments. The constructor rejects pseudo-element kinds, Lang and the
	/// nth kinds, which PseudoElementSelector, LanguageSelector and NthPseudoClassSelector take
	/// instead.
	/// </summary>
	internal class PseudoClassSelector : IContentMatcher
	{
		private readonly ElementKind pseudoClass;
		internal PseudoClassSelector(ElementKind pseudoClass)
		{
			switch (pseudoClass)
			{
				case ElementKind.After:
				case ElementKind.Before:
				case ElementKind.FirstLetter:
				case ElementKind.FirstLine:
				case ElementKind.Lang:
				case ElementKind.NthChild:
				case ElementKind.NthLastChild:
				case ElementKind.NthLastOfType:
				case ElementKind.NthOfType:
				case ElementKind.Selection:
					throw new System.ArgumentException("pseudoClass");

				default:
					this.pseudoClass = pseudoClass;
					break;
			}
		}
		
		public TokenKind Kind
		{
			get { return TokenKind.PseudoClass; }
		}

		public ElementKind PseudoClass
		{
			get { return pseudoClass; }
		}

		public bool Matches(IXmlNode node)
		{
			if (node == null)
				return false;

			// Active, Checked, Disabled, Enabled, Focus, Hover, Indeterminate, Target and Visited
			// look at no node state and always return false.
			switch(pseudoClass)
			{
			case ElementKind.Active:
				return false;

			case ElementKind.Checked:
				return false;

			case ElementKind.Disabled:
				return false;

			// Counts every entry in Children3, so any child node makes the element non-empty.
			case ElementKind.Empty:
				if(node.Children3.Count == 0)
					return true;

				return false;

			case ElementKind.Enabled:
				return false;

			case ElementKind.FirstChild:
				if(node.Parent == null)
					return false;

				if(node.Parent.Children3.IndexOf(node) == 0)
					return true;

				return false;

			// Finds the first sibling whose Name equals the node's; the node matches only if that
			// sibling is the node itself. Example: among children p, div, p, the first p matches
			// and the second does not.
			case ElementKind.FirstOfType:
				if(node.Parent == null)
					return false;

				foreach(IXmlNode child in node.Parent.Children3)
				{
					if(CommonUtilities.Equals<ElementDefinition>(child.Name, node.Name))
					{
						if(object.ReferenceEquals(child, node))
							return true;

						return false;
					}
				}

				return false;

			case ElementKind.Focus:
				return false;

			case ElementKind.Hover:
				return false;

			case ElementKind.Indeterminate:
				return false;		

			case ElementKind.LastChild:
				if(node.Parent == null)
					return false;

				if(node.Parent.Children3.IndexOf(node) == (node.Parent.Children3.Count - 1))
					return true;

				return false;

			// Mirrors FirstOfType walking from the end, so among p, div, p only the last p
			// matches.
			case ElementKind.LastOfType:
				if(node.Parent == null)
					return false;

				for(int i = node.Parent.Children3.Count - 1; i >= 0; i--)
				{
					IXmlNode child = node.Parent.Children3[i];
					if(child.Name == node.Name)
					{
						if(child.Equals(node))
							return true;

						return false;
					}
				}
				
				return false;

			// Tests a fixed name key and a fixed attribute code; AltLinkSelector applies the same
			// test.
			case ElementKind.Link:
				if(node.Name.HashKey == 2 && node.Attributes.Get(2563) != null)
					return true;
				
				return false;

			// The parent's Children3 must hold exactly one node; when node is among its parent's
			// children, that node is the tested one.
			case ElementKind.OnlyChild:
				if(node.Parent == null)
					return false;

				if(node.Parent.Children3.Count == 1)
					return true;

				return false;

			// Fails as soon as another sibling has the same Name; the node itself is skipped
			// through Equals.
			case ElementKind.OnlyOfType:
				if(node.Parent == null)
					return false;

				foreach(IXmlNode child in node.Parent.Children3)
				{
					if(child.Name == node.Name && !child.Equals(node))
						return false;
				}

				return true;

			// Only a node without a parent counts as the root.
			case ElementKind.Root:
				if(node.Parent == null)
					return true;

				return false;

			case ElementKind.Target:
				return false;

			case ElementKind.Visited:
				return false;
			}

			// Any other ElementKind value fails.
			return false;
		}

		public override string ToString()
		{
			switch(pseudoClass)
			{
				case ElementKind.Active:
					return ":active";

				case ElementKind.Checked:
					return ":checked";

				case ElementKind.Disabled:
					return ":disabled";

				case ElementKind.Empty:
					return ":empty";

				case ElementKind.Enabled:
					return ":enable";

				case ElementKind.FirstChild:
					return ":first-child";

				case ElementKind.FirstOfType:
					return ":first-of-type";

				case ElementKind.Focus:
					return ":focus";

				case ElementKind.Hover:
					return ":hover";
				
				case ElementKind.Indeterminate:
					return ":indeterminate";

				case ElementKind.LastChild:
					return ":last-child";

				case ElementKind.LastOfType:
					return ":last-of-type";

				case ElementKind.Link:
					return ":link";

				case ElementKind.OnlyChild:
					return ":only-child";

				case ElementKind.OnlyOfType:
					return ":only-of-type";

				case ElementKind.Root:
					return ":root";

				case ElementKind.Target:
					return ":target";

				case ElementKind.Visited:
					return ":visited";
			}

			return ":#ERR";
		}
	}

	/// <summary>
	/// Handles nth-child, nth-last-child, nth-of-type and nth-last-of-type by testing a 1-based
	/// position against step*n + offset.
	/// </summary>
	internal class NthPseudoClassSelector : IContentMatcher
	{
		private readonly ElementKind pseudoClass;
		private readonly int step;
		private readonly int offset;

		internal NthPseudoClassSelector(ElementKind paramPseudoClass, int step, int offset)
		{
			switch(paramPseudoClass)
			{
				case ElementKind.NthChild:
				case ElementKind.NthLastChild:
				case ElementKind.NthLastOfType:
				case ElementKind.NthOfType:
					pseudoClass = paramPseudoClass;
					break;

				default:
					throw new System.ArgumentException("paramPseudoClass");
			}

			this.step = step;
			this.offset = offset;
		}

		public TokenKind Kind
		{
			get { return TokenKind.NthPseudoClass; }
		}

		public ElementKind PseudoClass
		{
			get { return pseudoClass; }
		}


		/// <summary>
		/// Tests whether index equals step*n + offset for some integer n. With step 0, only index
		/// == offset fits. n must be non-negative, so 2n+1 fits 1, 3 and 5 but not -1, and 2n+5
		/// does not fit 1 or 3.
		/// </summary>
		public bool Fits(int index)
		{
			if (step == 0)
				return index == offset;

			// C# remainder and division truncate toward zero, and both tests rely on that. Example
			// with step -1 and offset 3, the first three: index 1 gives (1-3) % -1 = 0 and (1-3) /
			// -1 = 2, so it fits; index 4 gives (4-3) / -1 = -1 and fails.
			if ((index - offset) % step != 0) 
				return false;

			if ((index - offset) / step < 0)
				return false;

			return true;
		}

		public bool Matches(IXmlNode node)
		{
			if (node == null)
				return false;

			switch (pseudoClass)
			{
				case ElementKind.NthChild:
					if (object.ReferenceEquals(node.Parent, null))
						return false;

					// IndexOf is 0-based, so the first child tests position 1.
					int idx = node.Parent.Children3.IndexOf(node);
					if (Fits(idx + 1))
						return true;

					return false;

				case ElementKind.NthLastChild:
					if (object.ReferenceEquals(node.Parent, null))
						return false;

					// Position counted from the end, 1 for the last child: with 5 children, the
					// child at index 4 gives 5 - 4 = 1 and the one at index 0 gives 5.
					int fromEnd = node.Parent.Children3.Count - node.Parent.Children3.IndexOf(node);
					if (Fits(fromEnd))
						return true;

					return false;

				case ElementKind.NthLastOfType:
					if (object.ReferenceEquals(node.Parent, null))
						return false;

					// Counts siblings whose local name is the same instance as the node's and
					// records the node's 1-based rank among them. Example: three such siblings
					// with the node second give count 3, position 2 and a tested position of 3 - 2
					// + 1 = 2.
					int count = 0;
					int position = 0;
					foreach (IXmlNode child in node.Parent.Children3)
					{
						if (object.ReferenceEquals(child.Name, null))
							continue;

						if (!object.ReferenceEquals(child.Name.LocalName, node.Name.LocalName))
							continue;

						count++;
						if (object.ReferenceEquals(child, node))
							position = count;
					}

					if (Fits(count - position + 1))
						return true;

					return false;

				case ElementKind.NthOfType:
					if (object.ReferenceEquals(node.Parent, null))
						return false;

					// Counts same-named siblings up to and including the node, giving its 1-based
					// rank; children with a null Name are skipped.
					int typeIndex = 0;
					foreach (IXmlNode child in node.Parent.Children3)
					{
						if (object.ReferenceEquals(child.Name, null))
							continue;

						if (!object.ReferenceEquals(child.Name.LocalName, node.Name.LocalName))
							continue;

						typeIndex++;
						if (object.ReferenceEquals(child, node))
							break;
					}

					if (Fits(typeIndex))
						return true;

					return false;
			}

			return false;
		}

		/// <summary>
		/// Builds the argument from step and offset: offset 0 gives "2n" for step 2, step 0 gives
		/// just the offset, and otherwise "2n+1" for step 2 and offset 1. Unknown kinds render
		/// ":nth(#ERR)".
		/// </summary>
		public override string ToString()
		{
			string idxOrXExpr;
			if (offset == 0)
				idxOrXExpr = string.Format("{0}n", step);
			else if (step == 0)
				idxOrXExpr = string.Format("{0}", offset);
			else
				idxOrXExpr = string.Format("{0}n+{1}", step, offset);

			switch (pseudoClass)
			{
				case ElementKind.NthChild:
					return string.Format("nth-child({0})", idxOrXExpr);

				case ElementKind.NthLastChild:
					return string.Format("nth-last-child({0})", idxOrXExpr);

				case ElementKind.NthLastOfType:
					return string.Format("nth-last-of-type({0})", idxOrXExpr);

				case ElementKind.NthOfType:
					return string.Format("nth-of-type({0})", idxOrXExpr);

				default:
					return ":nth(#ERR)";
			}
		}
	}

	/// <summary>
	/// Pseudo-elements; the constructor accepts only After, Before, FirstLetter, FirstLine and
	/// Selection.
	/// </summary>
	internal class PseudoElementSelector : IContentMatcher
	{
		private readonly ElementKind pseudoElement;
		internal PseudoElementSelector(ElementKind pseudoElement)
		{
			switch (pseudoElement)
			{
				case ElementKind.After:
				case ElementKind.Before:
				case ElementKind.FirstLetter:
				case ElementKind.FirstLine:
				case ElementKind.Selection:
					this.pseudoElement = pseudoElement;
					break;

				default:
					throw new System.ArgumentException("pseudoClass");
			}
		}

		public TokenKind Kind
		{
			get { return TokenKind.PseudoElement; }
		}

		public ElementKind PseudoElement
		{
			get { return pseudoElement; }
		}

		public bool Matches(IXmlNode node)
		{
			if (node == null)
				return false;

			// After, Before and FirstLine accept any non-null node, while FirstLetter and
			// Selection never match. Because the constructor limits the kind, the exception after
			// the switch is not reached for instances it built.
			switch (pseudoElement)
			{
				case ElementKind.After:
					return true;

				case ElementKind.Before:
					return true;

				case ElementKind.FirstLine:
					return true;

				case ElementKind.FirstLetter:
					return false;

				case ElementKind.Selection:
					return false;
			}

			throw new System.NotImplementedException("pseudoElement");
		}

		public override string ToString()
		{
			switch (pseudoElement)
			{
				case ElementKind.After:
					return "::after";

				case ElementKind.Before:
					return "::before";

				case ElementKind.FirstLine:
					return "::first-line";

				case ElementKind.FirstLetter:
					return "::first-letter";

				case ElementKind.Selection:
					return "::selection";
			}

			return "::ERR";
		}
	}

	/// <summary>
	/// Negates one simple selector. The constructor refuses combinators, pseudo-elements and
	/// another negation, which keeps ComplexSelector.Weight's inner switch and MatchesFrom's
	/// combinator handling consistent.
	/// </summary>
	internal class NotSelector : IContentMatcher
	{
		private readonly IContentMatcher inner;
		internal NotSelector(IContentMatcher selector)
		{
			if (object.ReferenceEquals(selector, null))
				throw new System.ArgumentNullException("selector");

			switch (selector.Kind)
			{
				case TokenKind.Combinator:
				case TokenKind.PseudoElement:
				case TokenKind.Negation:
					throw new System.ArgumentException("selector has invalid ItemType");

				default:
					this.inner = selector;
					break;
			}
		}

		public IContentMatcher Inner
		{
			get { return inner; }
		}

		public TokenKind Kind
		{
			get { return TokenKind.Negation; }
		}

		public TokenKind InnerKind
		{
			get { return inner.Kind; }
		}

		/// <summary>
		/// Has no null check of its own and inverts whatever inner returns; the matchers in this
		/// file return false on null, so :not of them matches a null node.
		/// </summary>
		public bool Matches(IXmlNode node)
		{
			if (inner.Matches(node))
				return false;

			return true;
		}

		public override string ToString()
		{
			return string.Format(":not({0})", inner);
		}
	}

	/// <summary>
	/// Matches a node's language attribute against the selector's language, using the prefix and
	/// part rules inside Matches.
	/// </summary>
	internal class LanguageSelector : IContentMatcher
	{
		private readonly string language;


		internal LanguageSelector(string language)
		{
			if (string.IsNullOrEmpty(language))
				throw new System.ArgumentNullException("lang");

			this.language = language;
		}

		
		public TokenKind Kind
		{
			get { return TokenKind.Lang; }
		}

		public string Language
		{
			get { return language; }
		}

		public bool Matches(IXmlNode node)
		{
			if(node == null)
				return false;

			foreach(System.Collections.Generic.KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> kv in node.Attributes)
			{
				// Only the first attribute with this local-name code decides, since the loop
				// returns from inside. Example: language "en-US" with value "en": the equality and
				// "en-US-" prefix tests fail, then the part "en" matches "^en-" in "en-US", so the
				// node matches.
				if(kv.Key.LocalName.Code == 2909)
				{
					// An attribute value equal to the language, or starting with it followed by a
					// hyphen, matches. Otherwise every hyphen-separated part of the attribute value
					// must appear as a hyphen-delimited part of the selector's language. The parts
					// are inserted into the pattern without escaping. String.Split never returns
					// an empty array, so the Length check cannot succeed.
					string langValue = kv.Value.ToString();
					if(langValue == language || langValue.StartsWith(language + "-"))
						return true;

					string[] parts = kv.Value.ToString().Split(new char[]{'-'});
					if(parts.Length == 0)
						return false;

					foreach(string part in parts)
					{
						System.Text.RegularExpressions.Regex regexp = new System.Text.RegularExpressions.Regex(string.Format("(^{0}-)|(-{0}-)|(-{0}$)", part));
						if(regexp.IsMatch(language))
							continue;

						return false;
					}

					return true;
				}
			}

			return false;
		}

		public override string ToString()
		{
			return string.Format(":lang({0})", language);
		}
	}
	/// <summary>
	/// Accepts the same nodes as PseudoClassSelector's Link case; its Kind, AltLink, has no case in
	/// ComplexSelector.Weight, so it adds no specificity.
	/// </summary>
	internal class AltLinkSelector : IContentMatcher
	{
		internal AltLinkSelector()
		{
		}

		public TokenKind Kind
		{
			get { return TokenKind.AltLink; }
		}

		public bool Matches(IXmlNode node)
		{
			if(node == null)
				return false;
			
			if(node.Name.HashKey == 2 && node.Attributes.Get(2563) != null)
				return true;

			return false;
		}

		public override string ToString()
		{
			return "$alt-link";
		}
	}

	/// <summary>
	/// Collects attribute values for one element: its own attributes plus lazily created
	/// dictionaries for the after, before and first-line targets, each with a pending counterpart
	/// that MergePending copies in.
	/// </summary>
	internal class AttributeSet
	{
		private int priority;

		private readonly System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> attributes;
		private System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> pendingAttributes; 
		private System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> beforeAttributes;
		private System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> afterAttributes;
		private System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> firstLineAttributes;
		private System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> pendingBeforeAttributes; 
		private System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> pendingAfterAttributes;
		private System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> pendingFirstLineAttributes;

		private bool isEmpty = true;

		public AttributeSet()
		{
			attributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();
			priority = 0;
		}

		/// <summary>
		/// Copies the committed dictionaries into new Dictionary instances, so adding to the clone
		/// leaves the source untouched while the value objects stay shared. The pending
		/// dictionaries are not copied, so a clone starts with nothing pending.
		/// </summary>
		protected AttributeSet(AttributeSet src)
		{
			isEmpty = src.isEmpty;
			if (!object.ReferenceEquals(src.attributes, null))
				attributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>(src.attributes);

			if (!object.ReferenceEquals(src.afterAttributes, null))
				afterAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>(src.afterAttributes);

			if (!object.ReferenceEquals(src.beforeAttributes, null))
				beforeAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>(src.beforeAttributes);
			
			if (! object.ReferenceEquals(src.firstLineAttributes, null))
				firstLineAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>(src.firstLineAttributes);
			
			priority = src.priority;
		}

		/// <summary>
		/// Any call marks the set non-empty, even when targets holds none of the four flags. The
		/// None flag sends the value to the element's own attributes and returns, ignoring other
		/// flags; otherwise each set flag among After, Before and FirstLine writes its dictionary.
		/// A repeated definition overwrites the earlier value.
		/// </summary>
		internal void AddToTarget(AttributeDefinition definition, Dalronia.Xml.Attributes.IAttributeValue value, MatchFlags targets)
		{
			isEmpty = false;
			if ((targets & MatchFlags.None) != 0)
			{  
				attributes[definition] = value;
				return;
			}

			if ((targets & MatchFlags.After) != 0)
			{
				if (object.ReferenceEquals(afterAttributes, null))
					afterAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();

                afterAttributes[definition] = value;
			}
			if ((targets & MatchFlags.Before) != 0)
			{
				if (object.ReferenceEquals(beforeAttributes, null))
					beforeAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();

                beforeAttributes[definition] = value;
			}
			if ((targets & MatchFlags.FirstLine) != 0)
			{
				if (object.ReferenceEquals(firstLineAttributes, null))
					firstLineAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();

                firstLineAttributes[definition] = value;
			}
		}

		/// <summary>
		/// Same routing as AddToTarget, but into the pending dictionaries, where values wait until
		/// MergePending.
		/// </summary>
		internal void AddPendingAttribute(AttributeDefinition definition, Dalronia.Xml.Attributes.IAttributeValue value, MatchFlags targets)
		{
			isEmpty = false;
			if ((targets & MatchFlags.None) != 0)
			{
				if (object.ReferenceEquals(pendingAttributes, null))
						pendingAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();

                pendingAttributes[definition] = value;
				return;
			}

			if ((targets & MatchFlags.After) != 0)
			{
				if (object.ReferenceEquals(pendingAfterAttributes, null))
					pendingAfterAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();

                pendingAfterAttributes[definition] = value;
			}
			if ((targets & MatchFlags.Before) != 0)
			{
				if (object.ReferenceEquals(pendingBeforeAttributes, null))
					pendingBeforeAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();

                pendingBeforeAttributes[definition] = value;
			}
			if ((targets & MatchFlags.FirstLine) != 0)
			{
				if (object.ReferenceEquals(pendingFirstLineAttributes, null))
						pendingFirstLineAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();

                pendingFirstLineAttributes[definition] = value;
			}
		}

		internal int Priority
		{ 
			get { return priority;}
			set { priority = value; }
		}

		/// <summary>
		/// Overwrites committed values with pending ones key by key, creating target dictionaries
		/// as needed. The pending dictionaries are kept, so a second call copies the same values
		/// again.
		/// </summary>
		internal void MergePending()
		{
			if (!object.ReferenceEquals(pendingAttributes, null))
			{
				foreach (System.Collections.Generic.KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> kv in pendingAttributes)
					attributes[kv.Key] = kv.Value;
			}

			if (!object.ReferenceEquals(pendingAfterAttributes, null))
			{
				if (object.ReferenceEquals(afterAttributes, null))
					afterAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();
				foreach (System.Collections.Generic.KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> kv in pendingAfterAttributes)
					afterAttributes[kv.Key] = kv.Value;
			}

			if (!object.ReferenceEquals(pendingBeforeAttributes, null))
			{
				if (object.ReferenceEquals(beforeAttributes, null))
					beforeAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();
				foreach (System.Collections.Generic.KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> kv in pendingBeforeAttributes)
					beforeAttributes[kv.Key] = kv.Value;
			}

			if (!object.ReferenceEquals(pendingFirstLineAttributes, null))
			{
				if (object.ReferenceEquals(firstLineAttributes, null))
					firstLineAttributes = new System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>();
				foreach (System.Collections.Generic.KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> kv in pendingFirstLineAttributes)
					firstLineAttributes[kv.Key] = kv.Value;
			}
		}

		internal System.Collections.Generic.Dictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> Attributes
		{
			get { return attributes; }
		}

		public void Apply(IXmlNode node)
		{
		}

		/// <summary>
		/// Reports only whether any first-line value has been stored.
		/// </summary>
		public bool HasOtherAttributes(StyleSheet styles)
		{
			if (firstLineAttributes == null)
				return false;

			return true;
		}

		/// <summary>
		/// False after any add, even if no dictionary received a value; the copy constructor
		/// carries the flag over.
		/// </summary>
		public bool IsEmpty
		{
			get
			{ return isEmpty;}
		}

		/// <summary>
		/// Returns a copy made by the protected copy constructor, with the sharing described there.
		/// </summary>
		public AttributeSet Clone() 
		{
			return new AttributeSet(this);
		}
	}

}
