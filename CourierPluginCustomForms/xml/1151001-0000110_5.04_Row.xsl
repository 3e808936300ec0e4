<?xml version="1.0" encoding="utf-8"?>
<!-- Строка требования / книги (раздел 11 декларации по НДС) для просмотра в редакторе строки пояснений 1160200:
     атрибуты элемента и вложенных элементов таблицей. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/">
    <html><body><xsl:apply-templates select="*"/></body></html>
  </xsl:template>
  <xsl:template match="*">
    <table border="1" cellspacing="0" cellpadding="2">
      <tr><th colspan="2"><xsl:value-of select="name()"/></th></tr>
      <xsl:for-each select="@*">
        <tr><td><xsl:value-of select="name()"/></td><td><xsl:value-of select="."/></td></tr>
      </xsl:for-each>
      <xsl:for-each select="*">
        <tr><td colspan="2"><xsl:apply-templates select="."/></td></tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
