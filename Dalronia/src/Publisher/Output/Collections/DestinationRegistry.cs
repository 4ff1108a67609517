/*
 * Creates link destinations and outline anchors for one output context and deduplicates them. Each
 * public factory builds a Destination for one fit mode, fills the coordinates that mode does not
 * use with NaN, and passes it to Add. Add returns the instance already stored for an equal key, or
 * stores the new one. Both dictionaries map each stored object to the number of times it has been
 * requested.
 */
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Drawing.Links;
using Dalronia.Publisher.Input;

namespace Dalronia.Publisher.Output.Collections
{
    internal class DestinationRegistry
    {
        /// <summary>
        /// Supplies the image cache whose LookupTag turns an anchor name into the tag stored in
        /// each OutlineAnchor.
        /// </summary>
        private readonly OutputContext context;
        /// <summary>
        /// The value is a request count: 1 on first insert, plus one for each later equal request.
        /// </summary>
        private readonly ChainedDictionary<Destination, int> destinations = new ChainedDictionary<Destination, int>();
        private readonly ChainedDictionary<OutlineAnchor, int> anchors = new ChainedDictionary<OutlineAnchor, int>();

        internal DestinationRegistry(OutputContext context)
        {
            this.context = context;
        }

        public ICollection<Destination> Destinations
        {
            get { return destinations.Keys; }
        }

        public ICollection<OutlineAnchor> NamedDestinations
        {
            get { return anchors.Keys; }
        }

        public Destination XYZ(PageView page, double left, double top, double zoom)
        {
            // After the page, the constructor takes left, bottom, right, top and zoom, as FitR
            // shows; XYZ fills only left, top and zoom.
            return Add(new Destination(Destination.FitMode.XYZ, page, left, double.NaN, double.NaN, top, zoom));
        }

        public Destination Fit(PageView page)
        {
            return Add(new Destination(Destination.FitMode.Fit, page, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN));
        }

        public Destination FitH(PageView page, double top)
        {
            return Add(new Destination(Destination.FitMode.FitH, page, double.NaN, double.NaN, double.NaN, top, double.NaN));
        }

        public Destination FitV(PageView page, double left)
        {
            return Add(new Destination(Destination.FitMode.FitV, page, left, double.NaN, double.NaN, double.NaN, double.NaN));
        }

        public Destination FitR(PageView page, double left, double bottom, double right, double top)
        {
            return Add(new Destination(Destination.FitMode.FitR, page, left, bottom, right, top, double.NaN));
        }

        public Destination FitB(PageView page)
        {
            return Add(new Destination(Destination.FitMode.FitB, page, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN));
        }

        public Destination FitBH(PageView page, double top)
        {
            return Add(new Destination(Destination.FitMode.FitBH, page, double.NaN, double.NaN, double.NaN, top, double.NaN));
        }

        public Destination FitBV(PageView page, double left)
        {
            return Add(new Destination(Destination.FitMode.FitBV, page, left, double.NaN, double.NaN, double.NaN, double.NaN));
        }

        private Destination Add(Destination destination)
        {
            // Interns the destination. Calling Fit(p) twice inserts the first object with count 1,
            // then finds it, raises its count to 2 and returns that first object, so the second
            // one built is dropped.
            int hash = destinations.GetHashCode(destination);
            int index = destinations.FindEntry(destination, hash);
            if (index == -1)
            {
                destinations.Insert(hash, destination, 1);
                return destination;
            }
            destinations.Entries[index].value++;
            return destinations.Entries[index].Key;
        }

        public OutlineAnchor this[string name, InputDocument source]
        {
            // Every read of the indexer counts as a request, so two reads for the same name and
            // source leave that anchor's count at 2.
            get { return Add(new OutlineAnchor(source, context.imageCache.LookupTag(name))); }
        }

        internal OutlineAnchor Add(OutlineAnchor anchor)
        {
            int hash = anchors.GetHashCode(anchor);
            int index = anchors.FindEntry(anchor, hash);
            if (index == -1)
            {
                anchors.Insert(hash, anchor, 1);
                return anchor;
            }
            anchors.Entries[index].value++;
            return anchors.Entries[index].Key;
        }
    }
}
