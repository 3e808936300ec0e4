<?xml version="1.0" encoding="utf-8"?>
<!-- Печатная форма по умолчанию: атрибуты и элементы документа таблицей. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/">
    <html><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"/></head>
      <body><xsl:apply-templates select="*"/></body></html>
  </xsl:template>
  <xsl:template match="*">
    <table>
      <tr><th colspan="2"><xsl:value-of select="name()"/></th></tr>
      <xsl:for-each select="@*"><tr><td><xsl:value-of select="name()"/></td><td><xsl:value-of select="."/></td></tr></xsl:for-each>
      <xsl:if test="not(*) and normalize-space(text())"><tr><td colspan="2"><xsl:value-of select="text()"/></td></tr></xsl:if>
      <xsl:for-each select="*"><tr><td colspan="2"><xsl:apply-templates select="."/></td></tr></xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
