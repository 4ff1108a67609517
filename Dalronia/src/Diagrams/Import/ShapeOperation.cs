/*
 * Base type for a step that acts on a ShapeDefinition, with a ShapeConverter as context.
 */
namespace Dalronia.Diagrams.Import
{
    internal abstract class ShapeOperation 
    {
        //---------------------------------------------------------------------
        public abstract void Apply(ShapeConverter context, ShapeDefinition args);
    }
}
