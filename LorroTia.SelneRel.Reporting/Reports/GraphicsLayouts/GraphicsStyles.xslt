<?xml version="1.0" encoding="utf-8"?>
<!-- The default graphic style, the report screen's first choice (046 Settings
     DefaultProtocolGraphicsStyle). The charts take their colours from it: each variable is named
     after an entry of 047's GraphicStyleColorPalette and holds #AARRGGBB. An entry not set here
     keeps the chart's own colour. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:variable name="TaxFederal">#FF1F4E79</xsl:variable>
  <xsl:variable name="TaxCanton">#FF2E75B6</xsl:variable>
  <xsl:variable name="TaxMunicipality">#FF9DC3E6</xsl:variable>
  <xsl:variable name="TaxParish">#FFBDD7EE</xsl:variable>
  <xsl:variable name="MarginalTaxRate">#FFC00000</xsl:variable>
  <xsl:variable name="AvarageTaxRate">#FF7F7F7F</xsl:variable>
  <xsl:variable name="PersonLeading">#FF2E75B6</xsl:variable>
  <xsl:variable name="PersonSecond">#FFED7D31</xsl:variable>
</xsl:stylesheet>
