/*
 * Maps the layer paths of one graphics context to their path recorders and creates a recorder the
 * first time a path is asked for. The sorted list makes enumeration follow the key order of the
 * layer paths, not the order in which they were created.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalronia.Publisher.Output.Collections
{
	internal class LayerCollection : IEnumerable<PathRecorder>
	{

	    internal LayerCollection(GraphicsContext owner)
	    {
	        this.owner=owner;
	    }
	    /// <summary>
	    /// Once this is set, existing layers can still be read, but asking for a missing one throws
	    /// instead of creating it.
	    /// </summary>
	    internal bool isReadOnly;
	    private readonly GraphicsContext owner;
	    readonly SortedList<LayerPath,PathRecorder> layers=new SortedList<LayerPath,PathRecorder>();
		
		
		public PathRecorder this[LayerPath zIndex]
		{
			get
			{
				if(ReferenceEquals(zIndex,null))
					throw new ArgumentNullException("zIndex");
				PathRecorder layer;
			    if(!layers.TryGetValue(zIndex,out layer))
				{
					if(isReadOnly)
						throw new InvalidOperationException("Collection is read only.");
					layer=new PathRecorder(owner,zIndex);
			        layers.Add(zIndex,layer);
				}
				return layer;
			}
		}

	    public IEnumerator<PathRecorder> GetEnumerator()
	    {
	        return layers.Values.GetEnumerator();
	    }

	    IEnumerator IEnumerable.GetEnumerator()
	    {
	        return layers.Values.GetEnumerator();
	    }
	}
}
