/*
 * Mutable record linking a zip code and a city to a Bfs number and a canton short name.
 */
namespace VelbeVik.Interface.BusinessObjects
{
    public class ZipCity
    {
        /// <summary>
        /// Zip and Bfs are short, so they hold at most 32767, and callers must narrow wider
        /// integers themselves.
        /// </summary>
        private short _zip;

        private string _city;

        private short _bfs;

        /// <summary>
        /// A plain string, not checked against any list of cantons.
        /// </summary>
        private string _cantonShortName;

        public short Zip
        {
            get
            {
                return this._zip;
            }
            set
            {
                this._zip = value;
            }
        }

        public string City
        {
            get
            {
                return this._city;
            }
            set
            {
                this._city = value;
            }
        }

        public short Bfs
        {
            get
            {
                return this._bfs;
            }
            set
            {
                this._bfs = value;
            }
        }

        public string CantonShortName
        {
            get
            {
                return this._cantonShortName;
            }
            set
            {
                this._cantonShortName = value;
            }
        }
    }
}
