/*
 * Callback that resolves a URI against a parent source, returning the result through an out
 * parameter.
 */
namespace Dalronia.IO
{
    internal delegate bool UriResolveHandler(string uri, InputSource parent, out InputSource result);
}
