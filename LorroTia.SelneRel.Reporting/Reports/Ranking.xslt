<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the ranking report data (ranking: the parameter values and rankingRows, written by 002's
     ranking processors of income and asset, profit and capital, inheritance and gift tax and of
     capital benefits) into protocol XML: the parameters, the chart or map (graphic 1) and the
     municipalities in the processor's order with their total taxes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" />
  <xsl:param name="title" />
  <xsl:param name="subtitle" />
  <xsl:param name="addressee" />
  <xsl:param name="date" />
  <xsl:param name="version" />
  <xsl:param name="initials" />

  <xsl:template match="/*">
    <protocol name="default">
      <header>
        <title><xsl:value-of select="$title" /></title>
        <subtitle><xsl:value-of select="$subtitle" /></subtitle>
        <person><xsl:value-of select="$addressee" /></person>
        <date><xsl:value-of select="$date" /></date>
        <kuerzel><xsl:value-of select="$initials" /></kuerzel>
        <version><xsl:value-of select="$version" /></version>
      </header>
      <block name="parameters"><table type="main"><row container="true"><column container="true">
        <table type="partial" head="yes">
          <row title="tablehead" head="yes"><column type="left">Rangliste</column><column type="right" /></row>
          <xsl:call-template name="row"><xsl:with-param name="label">Variante</xsl:with-param><xsl:with-param name="value" select="variantDescription" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Steuerpflichtige Person</xsl:with-param><xsl:with-param name="value" select="taxPayerDescription" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Referenzgemeinde</xsl:with-param><xsl:with-param name="value" select="concat(domicileDescription, ' (', canton, ')')" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Steuerjahr</xsl:with-param><xsl:with-param name="value" select="year" /><xsl:with-param name="format">text</xsl:with-param></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Steuerbares Einkommen Kanton</xsl:with-param><xsl:with-param name="value" select="taxableIncomeCanton" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Steuerbares Vermögen</xsl:with-param><xsl:with-param name="value" select="taxableAssets" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Gewinn vor Steuern</xsl:with-param><xsl:with-param name="value" select="profitBeforeTaxes" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Kapital vor Steuern</xsl:with-param><xsl:with-param name="value" select="capitalBeforeTaxes" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Vermögensanfall</xsl:with-param><xsl:with-param name="value" select="inheritedAmount" /></xsl:call-template>
          <xsl:if test="totalPaymentsLeading">
            <xsl:call-template name="row"><xsl:with-param name="label">Kapitalleistungen</xsl:with-param><xsl:with-param name="value" select="sum(totalPaymentsLeading | totalPaymentsSecond)" /></xsl:call-template>
          </xsl:if>
        </table>
      </column></row></table></block>
      <block name="graphic"><table type="main"><row container="true"><column container="true">
        <table type="main"><row><column id="1" svg="true" /></row></table>
      </column></row></table></block>
      <block name="ranking"><table type="main"><row container="true"><column container="true">
        <table type="partial" head="yes">
          <row title="tablehead" head="yes">
            <column type="right">Rang</column><column type="left">Gemeinde</column><column type="left">Kanton</column>
            <column type="right">Steuern total</column><column type="right">Differenz</column>
          </row>
          <xsl:for-each select="rankingRows/rankingRow">
            <row>
              <column type="rightborderbottom"><xsl:value-of select="position()" /></column>
              <column type="leftborderbottom"><xsl:value-of select="municipality" /></column>
              <column type="leftborderbottom"><xsl:value-of select="canton" /></column>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="totalTaxes" /></xsl:call-template>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="difference" /></xsl:call-template>
            </row>
          </xsl:for-each>
        </table>
      </column></row></table></block>
    </protocol>
  </xsl:template>

  <xsl:template name="row">
    <xsl:param name="label" />
    <xsl:param name="value" />
    <xsl:param name="format" />
    <xsl:if test="string($value) != ''">
      <row>
        <column type="leftborderbottom"><xsl:value-of select="$label" /></column>
        <xsl:call-template name="cell"><xsl:with-param name="value" select="$value" /><xsl:with-param name="format" select="$format" /></xsl:call-template>
      </row>
    </xsl:if>
  </xsl:template>

  <!-- Amounts in Swiss grouping (1'102.50); text stays as it is. -->
  <xsl:template name="cell">
    <xsl:param name="value" />
    <xsl:param name="format" />
    <column type="rightborderbottom">
      <xsl:choose>
        <xsl:when test="$format = 'text' or string(number($value)) = 'NaN'"><xsl:value-of select="$value" /></xsl:when>
        <xsl:otherwise><xsl:value-of select="translate(format-number($value, '#,##0.00'), ',', &quot;'&quot;)" /></xsl:otherwise>
      </xsl:choose>
    </column>
  </xsl:template>
</xsl:stylesheet>
