/*
 * Empty base type shared by destinations and outline anchors.
 */
namespace Dalronia.Drawing.Links
{
	internal class NavigationItem
	{
	}
}
