/*
 * Base object-table entry whose Apply does nothing unless overridden.
 */
namespace Dalronia.Drawing.WMF.Options {
    internal class WmfRecord {
        public virtual void Apply() {

        }
    }
}
