<?xml version="1.0" encoding="utf-8"?>
<!-- The default protocol layout, the report screen's first choice (046 Settings
     DefaultProtocolLayoutStyle). The report engine applies it to the protocol last: it gives the
     protocol back as it is, and one that sets no page gets an A4 page with these margins and main
     table width (mm). A layout of one's own may set other figures here. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" />

  <xsl:template match="@*|node()">
    <xsl:copy><xsl:apply-templates select="@*|node()" /></xsl:copy>
  </xsl:template>

  <xsl:template match="/protocol[not(parameters)]">
    <xsl:copy>
      <xsl:apply-templates select="@*" />
      <parameters>
        <global>
          <lefttablewidth>210mm</lefttablewidth>
          <maintablewidth>183.5mm</maintablewidth>
          <topmargin>15mm</topmargin>
          <leftmargin>16.5mm</leftmargin>
          <padding>1mm</padding>
          <vspace>5mm</vspace>
          <footer1_pos>25mm</footer1_pos>
        </global>
      </parameters>
      <xsl:apply-templates select="node()" />
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
