/*
 * An empty class with no state, holding only a parameterless constructor.
 */
namespace Dalronia.Publisher.Input
{
	internal class InputContext
	{
		public InputContext()
		{
		}
	}
}
