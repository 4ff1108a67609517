/*
 * Contract giving every implementing business object a readable and writable integer Id.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
	public interface IBusinessObject
	{
		int Id { get; set; }
    }
}
