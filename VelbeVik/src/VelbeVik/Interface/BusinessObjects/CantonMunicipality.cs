/*
 * Immutable pair of a canton and a municipality name, both plain strings.
 */
namespace VelbeVik.Interface.BusinessObjects
{
    public class CantonMunicipality
    {
        private readonly string _municipality;

        private readonly string _canton;

        public string Municipality
        {
            get
            {
                return this._municipality;
            }
        }

        public string Canton
        {
            get
            {
                return this._canton;
            }
        }

        /// <summary>
        /// Takes the canton first, the reverse of the field order, and checks neither value for
        /// null.
        /// </summary>
        public CantonMunicipality(string canton, string municipality)
        {
            this._canton = canton;
            this._municipality = municipality;
        }
    }
}
