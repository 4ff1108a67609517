/*
 * Carries rendering settings as plain mutable properties, with no checks and no links between
 * them.
 */
namespace Dalronia.Rendering.Styles
{
    class RenderOptions
    {
        private Alignment2 context;
        private bool showHeaders;
        private bool showFooters;
        private bool showBorders;
        private bool showWatermark;
        private bool showBackground;
        /// <summary>
        /// No range is enforced: the page fields accept any int, and nothing keeps FirstPage at or
        /// below LastPage.
        /// </summary>
        private int firstPage;
        private int lastPage;
        private int currentPage;
        private int pageCount;
        private int columnIndex;
        private bool keepTogether;
        private bool collapsed;
        /// <summary>
        /// Holds whatever Alignment2 the caller assigns; the constructor leaves it at its default.
        /// </summary>
        public Alignment2 Context { 
            get { return context;}
            set { context = value;}
        }
        public bool ShowHeaders {
            get { return showHeaders; }
            set { showHeaders = value; }
        }
        public bool ShowFooters {
            get { return showFooters; }
            set { showFooters = value; }
        }
        public bool ShowBorders {
            get { return showBorders; }
            set { showBorders = value; }
        }
        public bool ShowWatermark {
            get { return showWatermark; }
            set { showWatermark = value; }
        }
        public bool ShowBackground {
            get { return showBackground; }
            set { showBackground = value; }
        }
        public int FirstPage
        {
            get { return firstPage; }
            set { firstPage = value; }
        }
        public int LastPage
        {
            get { return lastPage; }
            set { lastPage = value; }
        }
        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; }
        }
        public int PageCount
        {
            get { return pageCount; }
            set { pageCount = value; }
        }
        public int ColumnIndex
        {
            get { return columnIndex; }
            set { columnIndex = value; }
        }
        public bool KeepTogether
        {
            get { return keepTogether; }
            set { keepTogether = value; }
        }
        public bool Collapsed {
            get { return collapsed; }
            set { collapsed = value; }
        }
        /// <summary>
        /// Page, count and column indices start at -1, and every Show flag starts true. A fresh
        /// instance therefore shows headers, footers, borders, watermark and background, while
        /// KeepTogether and Collapsed stay false.
        /// </summary>
        public RenderOptions() {
            firstPage = -1;
            lastPage = -1;
            currentPage = -1;
            pageCount = -1;
            columnIndex = -1;
            showHeaders = true;
            showFooters = true;
            showBorders = true;
            showWatermark = true;
            showBackground = true;
        }
    }
}
