<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the progression report data (progression: the ProgressionParameter and its tableSteps,
     written by 002's progression processors of income and asset tax and of capital benefits) into
     protocol XML: the parameters, the curve (graphic 1) and the taxes step by step, with a column
     for each tax the progression includes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" />
  <xsl:param name="title" />
  <xsl:param name="subtitle" />
  <xsl:param name="addressee" />
  <xsl:param name="date" />
  <xsl:param name="version" />
  <xsl:param name="initials" />

  <xsl:template match="/*">
    <xsl:variable name="taxes" select="string(includedTaxesType)" />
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
          <row title="tablehead" head="yes"><column type="left">Progression</column><column type="right" /></row>
          <xsl:call-template name="row"><xsl:with-param name="label">Steuerart</xsl:with-param><xsl:with-param name="value"><xsl:choose>
            <xsl:when test="taxType = 'Income'">Einkommen</xsl:when><xsl:when test="taxType = 'Asset'">Vermögen</xsl:when>
            <xsl:when test="starts-with(taxType, 'ProvidenceCapital')">Kapitalleistungen</xsl:when><xsl:otherwise><xsl:value-of select="taxType" /></xsl:otherwise>
          </xsl:choose></xsl:with-param></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Steuerjahr</xsl:with-param><xsl:with-param name="value" select="taxyear" /><xsl:with-param name="format">text</xsl:with-param></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Gemeinde</xsl:with-param><xsl:with-param name="value" select="concat(municipalityProgression, ' (', canton, ')')" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Tarif</xsl:with-param><xsl:with-param name="value" select="tariff" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Anzahl Kinder</xsl:with-param><xsl:with-param name="value" select="childrenCount" /><xsl:with-param name="format">text</xsl:with-param></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Von</xsl:with-param><xsl:with-param name="value" select="minTaxableValue" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label">Bis</xsl:with-param><xsl:with-param name="value" select="maxTaxableValue" /></xsl:call-template>
        </table>
      </column></row></table></block>
      <block name="graphic"><table type="main"><row container="true"><column container="true">
        <table type="main"><row><column id="1" svg="true" /></row></table>
      </column></row></table></block>
      <block name="steps"><table type="main"><row container="true"><column container="true">
        <table type="partial" head="yes">
          <row title="tablehead" head="yes">
            <column type="right">Steuerbarer Wert</column>
            <xsl:if test="contains($taxes, 'Federal')"><column type="right">Bund</column></xsl:if>
            <xsl:if test="contains($taxes, 'Canton')"><column type="right">Kanton</column></xsl:if>
            <xsl:if test="contains($taxes, 'Municipality')"><column type="right">Gemeinde</column></xsl:if>
            <xsl:if test="contains($taxes, 'Parish')"><column type="right">Kirche</column></xsl:if>
            <column type="right">Total</column><column type="right">Steuersatz</column><column type="right">Grenzsteuersatz</column>
          </row>
          <xsl:for-each select="tableSteps/tableStep">
            <row>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="taxableValue" /></xsl:call-template>
              <xsl:if test="contains($taxes, 'Federal')"><xsl:call-template name="cell"><xsl:with-param name="value" select="taxFederal" /></xsl:call-template></xsl:if>
              <xsl:if test="contains($taxes, 'Canton')"><xsl:call-template name="cell"><xsl:with-param name="value" select="taxCanton" /></xsl:call-template></xsl:if>
              <xsl:if test="contains($taxes, 'Municipality')"><xsl:call-template name="cell"><xsl:with-param name="value" select="taxMunicipality" /></xsl:call-template></xsl:if>
              <xsl:if test="contains($taxes, 'Parish')"><xsl:call-template name="cell"><xsl:with-param name="value" select="taxParish" /></xsl:call-template></xsl:if>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="taxTotal" /></xsl:call-template>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="totalTaxRate" /><xsl:with-param name="format">rate</xsl:with-param></xsl:call-template>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="marginalTaxRate" /><xsl:with-param name="format">rate</xsl:with-param></xsl:call-template>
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

  <!-- Amounts in Swiss grouping (1'102.50), rates in percent; text stays as it is. -->
  <xsl:template name="cell">
    <xsl:param name="value" />
    <xsl:param name="format" />
    <column type="rightborderbottom">
      <xsl:choose>
        <xsl:when test="$format = 'text' or string(number($value)) = 'NaN'"><xsl:value-of select="$value" /></xsl:when>
        <xsl:when test="$format = 'rate'"><xsl:value-of select="concat(format-number($value * 100, '0.00'), ' %')" /></xsl:when>
        <xsl:otherwise><xsl:value-of select="translate(format-number($value, '#,##0.00'), ',', &quot;'&quot;)" /></xsl:otherwise>
      </xsl:choose>
    </column>
  </xsl:template>
</xsl:stylesheet>
