<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the interest rate calculator's report data (SelneRelData/Zinsrechner) into protocol XML. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" />
  <xsl:param name="title" />
  <xsl:param name="subtitle" />
  <xsl:param name="addressee" />
  <xsl:param name="date" />
  <xsl:param name="version" />
  <xsl:param name="initials" />

  <xsl:template match="/SelneRelData">
    <xsl:variable name="z" select="Zinsrechner" />
    <protocol name="default">
      <header>
        <title><xsl:value-of select="$title" /></title>
        <subtitle><xsl:value-of select="$subtitle" /></subtitle>
        <person><xsl:value-of select="$addressee" /></person>
        <date><xsl:value-of select="$date" /></date>
        <kuerzel><xsl:value-of select="$initials" /></kuerzel>
        <version><xsl:value-of select="$version" /></version>
      </header>
      <block name="zins">
        <table type="main">
          <row container="true">
            <column container="true">
              <table type="partial" id="1" head="yes">
                <row title="tablehead" head="yes"><column type="left">Zinsrechner</column><column type="right" /></row>
                <xsl:call-template name="row"><xsl:with-param name="label">Barwert</xsl:with-param><xsl:with-param name="amount" select="$z/Barwert" /></xsl:call-template>
                <xsl:call-template name="row"><xsl:with-param name="label">Zinssatz</xsl:with-param><xsl:with-param name="value" select="concat(format-number($z/Zins * 100, '0.00#'), ' %')" /></xsl:call-template>
                <xsl:call-template name="row"><xsl:with-param name="label">Zinsperiode</xsl:with-param><xsl:with-param name="value"><xsl:choose>
                  <xsl:when test="$z/RatePeriodicity = 2">Quartal</xsl:when><xsl:when test="$z/RatePeriodicity = 3">Monat</xsl:when><xsl:otherwise>Jahr</xsl:otherwise>
                </xsl:choose></xsl:with-param></xsl:call-template>
                <xsl:call-template name="row"><xsl:with-param name="label">Anzahl Perioden</xsl:with-param><xsl:with-param name="value" select="format-number($z/AnzPerioden, '0.##')" /></xsl:call-template>
                <xsl:call-template name="row"><xsl:with-param name="label">Periodische Einlage</xsl:with-param><xsl:with-param name="amount" select="$z/PeriodEinlage" /></xsl:call-template>
                <xsl:call-template name="row"><xsl:with-param name="label">Einlageperiode</xsl:with-param><xsl:with-param name="value"><xsl:choose>
                  <xsl:when test="$z/PaymentPeriodicity = 1">halbjährlich</xsl:when><xsl:when test="$z/PaymentPeriodicity = 2">vierteljährlich</xsl:when>
                  <xsl:when test="$z/PaymentPeriodicity = 3">monatlich</xsl:when><xsl:when test="$z/PaymentPeriodicity = 4">täglich</xsl:when><xsl:otherwise>jährlich</xsl:otherwise>
                </xsl:choose></xsl:with-param></xsl:call-template>
                <xsl:call-template name="row"><xsl:with-param name="label">Zahlung</xsl:with-param><xsl:with-param name="value"><xsl:choose>
                  <xsl:when test="$z/vorschuessig = 1">vorschüssig</xsl:when><xsl:otherwise>nachschüssig</xsl:otherwise>
                </xsl:choose></xsl:with-param></xsl:call-template>
                <xsl:call-template name="row"><xsl:with-param name="label">Zukünftiger Wert</xsl:with-param><xsl:with-param name="amount" select="$z/ZukuenftigerWert" /></xsl:call-template>
              </table>
            </column>
          </row>
        </table>
      </block>
    </protocol>
  </xsl:template>

  <xsl:template name="row">
    <xsl:param name="label" />
    <xsl:param name="value" />
    <xsl:param name="amount" />
    <row>
      <column type="leftborderbottom"><xsl:value-of select="$label" /></column>
      <column type="rightborderbottom">
        <xsl:choose>
          <!-- Swiss grouping: 1'102.50 -->
          <xsl:when test="string($amount) != ''"><xsl:value-of select="translate(format-number($amount, '#,##0.00'), ',', &quot;'&quot;)" /></xsl:when>
          <xsl:otherwise><xsl:value-of select="normalize-space($value)" /></xsl:otherwise>
        </xsl:choose>
      </column>
    </row>
  </xsl:template>
</xsl:stylesheet>
