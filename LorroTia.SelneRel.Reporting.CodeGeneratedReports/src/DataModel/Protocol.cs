/*
 * Root of the protocol object model, serialized as a protocol element with a name attribute and
 * format, header, block and parameters children. The constructor creates every child object, so
 * callers can fill in format, header and parameters without null checks. Blocks are appended in
 * call order, so the sequence of AddBlock and AddPageBreak calls is the sequence of blocks in the
 * XML.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel
{
  [Serializable]
  [XmlRoot("protocol")]
  public class Protocol
  {
    public Protocol()
    {
      Blocks = new Collection<ProtocolBlock>();
      ProtocolHeader = new ProtocolHeader();
      Format = new ProtocolFormat();
      Parameters = new ProtocolParameters();
    }

    [XmlElement("format")]
    public ProtocolFormat Format { get; set; }
    
    [XmlElement("header")]
    public ProtocolHeader ProtocolHeader { get; set; }

    /// <summary>
    /// XmlElement on a collection writes each block as its own element directly under protocol,
    /// with no wrapping list element.
    /// </summary>
    [XmlElement("block")]
    public Collection<ProtocolBlock> Blocks { get; set; }

    [XmlElement("parameters")]
    public ProtocolParameters Parameters { get; set; }
    
    [XmlAttribute("name")]
    public string Name { get; set; }
    
    public ProtocolBlock AddBlock(string blockName, TableStyleType tableStyle)
    {
      var newBlock = new ProtocolBlock(blockName, tableStyle);
      AddBlock(newBlock);

      return newBlock;
    }
    
    public void AddBlock(ProtocolBlock block)
    {
      Blocks.Add(block);
    }
    
    /// <summary>
    /// A page break is an otherwise empty block flagged as a break, so it takes its position in the
    /// block order like any other block.
    /// </summary>
    public void AddPageBreak()
    {
      var newBlock = new ProtocolBlock
      {
        IsPageBreak = true
      };

      Blocks.Add(newBlock);
    }
  }
}
