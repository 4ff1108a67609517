// Written from its one caller (CoreSchemaLoader registers it as the third name converter of the
// core tables): like the other converters it hands what it reads on to its inner definition.
// Nothing in the files tells how it would rewrite a value, so it passes the value as it stands.
namespace Dalronia.Elements.Names {
    using Dalronia.Xml;

    internal class AttributeNameConverter : DelegatingAttributeDefinition {
    }
}
