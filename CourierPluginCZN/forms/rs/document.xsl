<?xml version="1.0" encoding="utf-8"?>
<!-- Печатная форма служебных документов обмена ЦЗН (описание письма, ответ, подтверждение, уведомление об ошибке,
     протокол, транспортная квитанция): все элементы документа с их атрибутами и текстом. Копируется под именами,
     которые называет CZNEditDocPlugin. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:template match="/">
    <html>
      <head><title><xsl:value-of select="local-name(*)" /></title></head>
      <body style="font-family: sans-serif; font-size: 10pt">
        <h3><xsl:value-of select="local-name(*)" /></h3>
        <xsl:apply-templates select="*" />
      </body>
    </html>
  </xsl:template>
  <xsl:template match="*">
    <table border="1" cellspacing="0" cellpadding="3" style="border-collapse: collapse; margin: 3px 0 3px 15px">
      <xsl:for-each select="@*">
        <tr><td><xsl:value-of select="local-name()" /></td><td><xsl:value-of select="." /></td></tr>
      </xsl:for-each>
      <xsl:if test="normalize-space(text())">
        <tr><td colspan="2"><xsl:value-of select="text()" /></td></tr>
      </xsl:if>
    </table>
    <xsl:for-each select="*">
      <div style="margin-left: 15px"><b><xsl:value-of select="local-name()" /></b><xsl:apply-templates select="." /></div>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
