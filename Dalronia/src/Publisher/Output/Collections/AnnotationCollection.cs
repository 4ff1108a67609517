/*
 * Keeps the bookmarks of one output context in the order they are added, and creates each one
 * through Add, which passes the owning context along. The shorter overloads fill in defaults:
 * normal style, the context's black and a closed state. AddNamedAnnotation instead resolves its
 * target by name through the resource registry.
 */
using System.Collections;
using System.Collections.Generic;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Links;
using Dalronia.Publisher.Input;

namespace Dalronia.Publisher.Output.Collections
{
	internal class AnnotationCollection : IEnumerable<Bookmark>
	{
	    internal AnnotationCollection(OutputContext owner)
	    {
	        this.owner=owner;
	    }
	    private readonly List<Bookmark> items=new List<Bookmark>();
	    private readonly OutputContext owner;
		public List<Bookmark> Items
		{
			get {return items;}
		}
		public Bookmark Add(string title,TextStyle style,ColorValue color,InputDocument source,IElementHolder target,bool open)
		{
			var bookmark=new Bookmark(title,style,color,source,
							 target,open,owner);
			// The bookmark is both stored and returned, so the caller can keep setting it up.
			Items.Add(bookmark);
			return bookmark;
		}

		public Bookmark Add(string title,InputDocument source,IElementHolder target)
		{
			return Add(title,TextStyle.Normal,owner.Colors.Black,source,target,false);
		}
		
		public Bookmark AddNamedAnnotation(string title,TextStyle style,ColorValue color,InputDocument source,string name)
		{
			return Add(title,style,color,source,(IElementHolder)owner.Registry.AddFont(name,source),false);
		}

	    IEnumerator<Bookmark> IEnumerable<Bookmark>.GetEnumerator()
	    {
	        return Items.GetEnumerator();
	    }

	    IEnumerator IEnumerable.GetEnumerator()
	    {
	        return Items.GetEnumerator();
	    }
	}
}
