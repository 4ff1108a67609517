<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the inheritance and gift tax report data (tw_ig/variant, written by 002's single domicile
     and variant comparison processors) into protocol XML: the variants side by side when there are
     several, then the taxes of each beneficiary's share. -->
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
      <xsl:for-each select="variant/taxpayers/taxpayer/domiciles/domicile">
        <block name="domicile"><table type="main"><row container="true"><column container="true">
          <table type="partial" head="yes">
            <row title="tablehead" head="yes">
              <column type="left"><xsl:value-of select="concat(ancestor::variant/description, ' - ', ../../description, ' - ', ancestor::variant/municipality, ' (', ancestor::variant/canton, ')')" /></column>
              <column type="right" />
            </row>
            <xsl:call-template name="row"><xsl:with-param name="label">Zuwendung</xsl:with-param><xsl:with-param name="value"><xsl:choose><xsl:when test="ancestor::variant/isDonation = 'true'">Schenkung</xsl:when><xsl:otherwise>Erbschaft</xsl:otherwise></xsl:choose></xsl:with-param><xsl:with-param name="format">text</xsl:with-param></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Vermögensanfall</xsl:with-param><xsl:with-param name="value" select="taxableValues/inheritedAmount" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Freibetrag</xsl:with-param><xsl:with-param name="value" select="taxableValues/allowance" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Steuerbarer Betrag</xsl:with-param><xsl:with-param name="value" select="taxableValues/taxableValue" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Steuer Kanton</xsl:with-param><xsl:with-param name="value" select="inheritanceGiftTaxes/inheritanceTaxCanton" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Steuer Gemeinde</xsl:with-param><xsl:with-param name="value" select="inheritanceGiftTaxes/inheritanceTaxMunicipality" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Nachlasssteuer</xsl:with-param><xsl:with-param name="value" select="inheritanceGiftTaxes/successionTax" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Handänderungssteuer</xsl:with-param><xsl:with-param name="value" select="realestateTransferTaxes[../isRealEstate = 'true']/totalTaxes" /></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Steuern total</xsl:with-param><xsl:with-param name="value" select="totalTaxes" /><xsl:with-param name="type">bold</xsl:with-param></xsl:call-template>
            <xsl:call-template name="row"><xsl:with-param name="label">Nettobetrag nach Steuern</xsl:with-param><xsl:with-param name="value" select="taxableValues/netAmountAfterTaxes" /></xsl:call-template>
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
