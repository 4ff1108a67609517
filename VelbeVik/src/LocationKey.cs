/*
 * Immutable key made of a number, a short code and a name, with value equality in which the name
 * compares case-insensitively under the invariant culture.
 */
using System;

internal class LocationKey
{
    private readonly int _number;

    private readonly short _code;

    private readonly string _name;

    public int Number
    {
        get
        {
            return this._number;
        }
    }

    public short Code
    {
        get
        {
            return this._code;
        }
    }

    public string Name
    {
        get
        {
            return this._name;
        }
    }

    public LocationKey(int number, short code, string name)
    {
        this._number = number;
        this._code = code;
        this._name = name;
    }

    public override bool Equals(object obj)
    {
        LocationKey locationKey = (LocationKey)obj;
        if (locationKey == null)
        {
            return false;
        }
        return this.Number == locationKey.Number && this.Code == locationKey.Code && string.Equals(this.Name, locationKey.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    public override int GetHashCode()
    {
        int hashCode = this.Number.GetHashCode() ^ this.Code.GetHashCode();
        string name = this.Name;
        int nameHash;
        if (name == null)
        {
            // A null name hashes to a fixed constant, and two null names count as equal because
            // string.Equals accepts nulls.
            nameHash = 535484652;
        }
        else
        {
            // Uses the same invariant, case-insensitive comparison as Equals, so names that differ
            // only in case hash alike, as equal keys must.
            nameHash = StringComparer.InvariantCultureIgnoreCase.GetHashCode(name);
        }
        return hashCode ^ nameHash;
    }
}
