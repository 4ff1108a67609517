/*
 * Removes duplicate link targets. Each request builds a candidate and looks for an equal entry in
 * a chained dictionary. A new target is stored with a count of 1. For a repeat, the stored count
 * goes up and the stored instance is returned, so equal targets share one object.
 */
using Dalronia.Collections;
using Dalronia.Drawing.Links;
using Dalronia.Drawing.Links.Targets;
using Dalronia.Publisher.Input;

namespace Dalronia.Publisher.Output.Collections
{
	internal class ResourceRegistry
	{
		
	    internal ResourceRegistry(OutputContext owner)
	    {
	        this.owner=owner;
	    }
	    private OutputContext owner;

		readonly ChainedDictionary<ExternalReference,int> externalLinks=
																  new ChainedDictionary<ExternalReference,int>();

		readonly ChainedDictionary<GotoStatement,int> gotoLinks=
																 new ChainedDictionary<GotoStatement,int>();

		public GotoStatement AddFont(NavigationItem element,InputDocument source)
		{
			return Add(new GotoStatement(element,source));
		}
		public GotoStatement AddFont(string name,InputDocument source)
		{
			// The name is first resolved to a destination through the owner's named registry,
			// using the source document, and only then wrapped.
			return Add(new GotoStatement(owner.NamedRegistry[name,source],source));
		}
		private GotoStatement Add(GotoStatement target)
		{
			var hash=gotoLinks.GetHashCode(target);
			var index=gotoLinks.FindEntry(target,hash);
			if(index==-1)
			{
				gotoLinks.Insert(hash,target,1);
				return target;
			}
			// For example, a third identical request raises the count to 3 and returns the first
			// instance, while the new candidate is dropped.
			gotoLinks.Entries[index].value++;
			return gotoLinks.Entries[index].Key;
		}

		public ExternalReference AddTextStyle(string url,NavigationItem element,bool newWindow,InputDocument source)
		{
			return Add(new ExternalReference(element,newWindow,url,source));
		}
		
		private ExternalReference Add(ExternalReference target)
		{
			var hash=externalLinks.GetHashCode(target);
			var index=externalLinks.FindEntry(target,hash);
			if(index==-1)
			{
				externalLinks.Insert(hash,target,1);
				return target;
			}
			externalLinks.Entries[index].value++;
			return externalLinks.Entries[index].Key;
		}
	}
}
