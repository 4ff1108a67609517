/*
 * Creates and keeps the graphics contexts of one output context, each starting from its own fresh
 * default style, and enumerates them in the order they were added.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dalronia.Publisher.Output.Collections
{
	internal class FormCollection : IEnumerable<GraphicsContext>
	{
	    internal FormCollection(OutputContext owner)
	    {
	        this.owner=owner;
	    }
	    private readonly List<GraphicsContext> forms=new List<GraphicsContext>();
	    private readonly OutputContext owner;

	    public GraphicsContext Add(BoundingRect bounds)
		{
		    var form=new GraphicsContext(owner,bounds,owner.CreateGraphicsState());
			forms.Add(form);
			return form;
		}
		public GraphicsContext Add(double width,double height)
		{
			// A size-only form sits at the origin, so Add(200,100) builds
			// BoundingRect(0,0,200,100).
			return Add(new BoundingRect(0,0,width,height));
		}

		public IEnumerator<GraphicsContext> GetEnumerator()
		{
		    return forms.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
		    return forms.GetEnumerator();
		}
	}
}
