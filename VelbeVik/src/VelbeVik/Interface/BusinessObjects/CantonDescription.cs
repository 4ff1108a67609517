/*
 * Mutable pair of a canton's short name and its display name.
 */
namespace VelbeVik.Interface.BusinessObjects
{
    public class CantonDescription
    {
        private string _shortname;

        private string _name;

        public string Shortname
        {
            get
            {
                return this._shortname;
            }
            set
            {
                this._shortname = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public CantonDescription(string shortname, string name)
        {
            this.Shortname = shortname;
            this.Name = name;
        }

        /// <summary>
        /// Shortname becomes canton.ToString() and Name becomes name, through the two-string
        /// constructor.
        /// </summary>
        public CantonDescription(string name, EnmCanton canton, string nameGerman, string nameFrench, string nameItalian)
            : this(canton.ToString(), name)
        {
        }
    }
}
