<?xml version="1.0" encoding="utf-8"?>
<!-- Просмотр раздела декларации по НДС 5.04 - книги покупок (index 0000080) или продаж (0000090), отобранной при просмотре
     книги Сверки: строки книги таблицей (атрибуты строки, коды операций, ИНН/КПП контрагента). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:param name="index" />
  <xsl:template match="/Файл">
    <html>
      <head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><xsl:value-of select="@ИдФайл" /></title></head>
      <body style="font-family: Arial; font-size: 10pt">
        <h3><xsl:choose><xsl:when test="$index = '0000080'">Книга покупок</xsl:when><xsl:otherwise>Книга продаж</xsl:otherwise></xsl:choose></h3>
        <p>Файл <xsl:value-of select="@ИдФайл" /></p>
        <table border="1" cellspacing="0" cellpadding="2" style="border-collapse: collapse; font-size: 9pt">
          <xsl:for-each select="Документ/*/КнПокСтр|Документ/*/КнПродСтр">
            <tr>
              <td><xsl:for-each select="КодВидОпер"><xsl:value-of select="." /><xsl:text> </xsl:text></xsl:for-each></td>
              <td><xsl:for-each select="*/СведЮЛ|*/СведИП"><xsl:value-of select="@ИННЮЛ|@ИННФЛ" />/<xsl:value-of select="@КПП" /><xsl:text> </xsl:text></xsl:for-each></td>
              <xsl:for-each select="@*"><td><xsl:value-of select="name()" />: <xsl:value-of select="." /></td></xsl:for-each>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
