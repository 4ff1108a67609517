/*
 * Pairs one InputSource with a mutable list of pages and a loaded flag; the flag and the list are
 * independent, so changing one never updates the other.
 */
using System.Collections.Generic;
using Dalronia.IO;

namespace Dalronia.Publisher.Input
{
	class InputDocument
	{
        private InputSource source;
        private bool _pagesLoaded;

		private List<DrawingContext> _pages = new List<DrawingContext>();

        public InputDocument(InputSource source)
		{
            this.source = source;
        }

		public bool PagesLoaded {
			get {
				return _pagesLoaded;
			}
            set {
                _pagesLoaded = value;
            }
        }

        public List<DrawingContext> Pages
		{
            get {
                return _pages;
            }
        }

        public InputSource Source {
            get {
                return source;
            }
        }
    }
}
