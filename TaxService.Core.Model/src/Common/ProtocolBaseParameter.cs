/*
 * Wraps a parameter object of any type T together with protocol settings.
 */
namespace TaxService.Core.Model.Common
{
    public class ProtocolBaseParameter<T>
    {
        public ProtocolParameter ProtocolParameter { get; set; }
        
        public T Parameter { get; set; }
    }
}
