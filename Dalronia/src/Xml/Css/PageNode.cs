/*
 * Holds one node's scope and tag name, plus two maps that start empty. RulesBySelector maps each
 * ColorIndex to its own property map, and PropertyValues holds the node's direct properties.
 * Callers reach both maps through the getters and fill them. AddValues is the only method here
 * that writes to a map: it copies entries from an attribute collection into PropertyValues.
 */
using Dalronia.Collections;


namespace Dalronia.Xml.Css
{
#pragma warning disable 1591

  using Dalronia.Collections;
  using Dalronia.Xml.Collections;

  using PropertyMap = Dalronia.Collections.ChainedDictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>;
  using SelectorMap = Dalronia.Collections.ChainedDictionary<ColorIndex, Dalronia.Collections.ChainedDictionary<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue>>;

  internal class PageNode
  {
    private readonly Position scope;
    private readonly Tag name;
    private readonly SelectorMap rulesBySelector;
    private readonly PropertyMap propertyValues;


    public PageNode(Position scope, Tag name)
    {
      this.scope = scope;
      this.name = name;
      rulesBySelector = new SelectorMap();
      propertyValues = new PropertyMap();
    }

    public Position Scope
    {
      get { return scope; }
    }

    public Tag Name
    {
      get { return name; }
    }

    public SelectorMap RulesBySelector
    {
      get { return rulesBySelector; }
    }

    public PropertyMap PropertyValues
    {
      get { return propertyValues; }
    }


    /// <summary>
    /// Entries are added in the collection's enumeration order. What happens on a key that is
    /// already present is left to ChainedDictionary.Add.
    /// </summary>
    public void AddValues(AttributeCollection2 values)
    {
      foreach (System.Collections.Generic.KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> entry in values)
      {
        propertyValues.Add(entry.Key, entry.Value);
      }
    }
  }
#pragma warning restore 1591
}
