/*
 * Implements IXmlLineInfo with getters that count their own reads: reading LineNumber advances the
 * line and resets the position, reading LinePosition advances the position, and HasLineInfo
 * reports false.
 */
using System.Xml;

namespace Dalronia.Cryptography {
    class LineCounter : IXmlLineInfo
    {
	    private int lineNumber;
	    private int linePosition;

	    public LineCounter()
	    {
		    
	    }

	    public bool HasLineInfo()
	    {
		    return false;
	    }

	    public int LineNumber
	    {
		    get
		    {
			    lineNumber++;
			    linePosition = 0;
			    return lineNumber;
		    }
	    }

	    public int LinePosition
	    {
		    get
		    {
			    linePosition++;
			    return linePosition;
		    }
	    }
    }
}
