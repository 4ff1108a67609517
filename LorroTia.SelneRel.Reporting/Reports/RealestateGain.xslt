<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the real estate gains tax report data (tw_rg/variant, written by 002's single domicile and
     variant comparison processors) into protocol XML: the variants side by side when there are
     several, then gain and taxes of each sale and, after a taxpayer's last one, the taxes the
     taxpayer bears (as the chosen payer of the transfer tax decides). -->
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
      <xsl:if test="count(variant) &gt; 1">
        <block name="comparison"><table type="main"><row container="true"><column container="true">
          <table type="partial" head="yes">
            <row title="tablehead" head="yes"><column type="left">Variante</column><column type="right">Steuern total</column><column type="right">Differenz</column></row>
            <xsl:for-each select="variant">
              <row>
                <column type="leftborderbottom"><xsl:value-of select="description" /></column>
                <column type="rightborderbottom"><xsl:call-template name="amount"><xsl:with-param name="value" select="variantTotal" /></xsl:call-template></column>
                <column type="rightborderbottom"><xsl:call-template name="amount"><xsl:with-param name="value" select="variantDifference" /></xsl:call-template></column>
              </row>
            </xsl:for-each>
          </table>
        </column></row></table></block>
      </xsl:if>
      <xsl:for-each select="variant/*/domiciles/domicile">
        <block name="domicile"><table type="main"><row container="true"><column container="true">
          <table type="partial" head="yes">
            <row title="tablehead" head="yes">
              <column type="left"><xsl:value-of select="concat(ancestor::variant/description, ' - ', ../../description, ' - ', domicileData/municipality, ' (', domicileData/canton, ')')" /></column>
              <column type="right" />
            </row>
            <xsl:call-template name="row"><xsl:with-param name="label">Verkaufsdatum</xsl:with-param><xsl:with-param name="value" select="substring(saleDate, 1, 10)" /><xsl:with-param name="format">text</xsl:with-param></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Verkaufspreis</xsl:with-param><xsl:with-param name="value" select="taxableValue/salePrice" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Erwerbspreis</xsl:with-param><xsl:with-param name="value" select="taxableValue/acquisitionPrice" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Wertvermehrende Investitionen</xsl:with-param><xsl:with-param name="value" select="taxableValue/investmentTotal" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Verkaufskosten</xsl:with-param><xsl:with-param name="value" select="taxableValue/saleCosts" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Grundstückgewinn</xsl:with-param><xsl:with-param name="value" select="taxableValue/netGain" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Steuerbarer Gewinn</xsl:with-param><xsl:with-param name="value" select="taxableValue/taxableGainRemaining" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Besitzesdauer</xsl:with-param><xsl:with-param name="value" select="concat(taxesGain/years, ' Jahre ', taxesGain/months, ' Monate')" /><xsl:with-param name="format">text</xsl:with-param></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Grundstückgewinnsteuer Kanton</xsl:with-param><xsl:with-param name="value" select="taxesGain/cantonTax" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Grundstückgewinnsteuer Gemeinde</xsl:with-param><xsl:with-param name="value" select="taxesGain/municipalityTax" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Grundstückgewinnsteuer Kirche</xsl:with-param><xsl:with-param name="value" select="taxesGain/parishTaxTotal" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Handänderungssteuer</xsl:with-param><xsl:with-param name="value" select="taxesTransfer/totalTaxes" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Steuern total</xsl:with-param><xsl:with-param name="value" select="totalTaxes" /><xsl:with-param name="type">bold</xsl:with-param></xsl:call-template>
            <xsl:if test="not(following-sibling::domicile)">
              <xsl:call-template name="row"><xsl:with-param name="label">Steuern des Steuerpflichtigen</xsl:with-param><xsl:with-param name="value" select="../../taxpayerTotal" /><xsl:with-param name="type">bold</xsl:with-param></xsl:call-template>
            </xsl:if>
          </table>
        </column></row></table></block>
      </xsl:for-each>
    </protocol>
  </xsl:template>

  <xsl:template name="row">
    <xsl:param name="label" />
    <xsl:param name="value" />
    <xsl:param name="format" />
    <xsl:param name="type" />
    <xsl:if test="string($value) != ''">
      <row>
        <column type="{$type}leftborderbottom"><xsl:value-of select="$label" /></column>
        <column type="{$type}rightborderbottom"><xsl:call-template name="amount"><xsl:with-param name="value" select="$value" /><xsl:with-param name="format" select="$format" /></xsl:call-template></column>
      </row>
    </xsl:if>
  </xsl:template>

  <!-- Amounts in Swiss grouping (1'102.50), rates in percent; text stays as it is. -->
  <xsl:template name="amount">
    <xsl:param name="value" />
    <xsl:param name="format" />
    <xsl:choose>
      <xsl:when test="$format = 'text' or string(number($value)) = 'NaN'"><xsl:value-of select="$value" /></xsl:when>
      <xsl:when test="$format = 'rate'"><xsl:value-of select="concat(format-number($value * 100, '0.00'), ' %')" /></xsl:when>
      <xsl:otherwise><xsl:value-of select="translate(format-number($value, '#,##0.00'), ',', &quot;'&quot;)" /></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
