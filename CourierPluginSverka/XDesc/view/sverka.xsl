<?xml version="1.0" encoding="windows-1251"?>
<!-- Просмотр документов Сверки (приглашение, выписка, результат, протоколы, отчет по книге): заголовок файла, участники
     и узел сверки - атрибуты каждого узла таблицей, вложенные узлы ниже. Шаблоны <КНД>_1.00.xsl подключают этот файл. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:template match="/">
    <html>
      <head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><xsl:value-of select="Файл/@ИдФайл" /></title></head>
      <body style="font-family: Arial; font-size: 10pt">
        <h3><xsl:value-of select="Файл/@ИдФайл" /></h3>
        <p>КНД <xsl:value-of select="Файл/Документ/@КНД" />, дата <xsl:value-of select="Файл/Документ/@ДатаДок" />,
           версия формата <xsl:value-of select="Файл/@ВерсФорм" />, программа <xsl:value-of select="Файл/@ВерсПрог" /></p>
        <xsl:apply-templates select="Файл/Документ/*" />
      </body>
    </html>
  </xsl:template>
  <xsl:template match="*">
    <div style="margin-left: 12px; margin-top: 6px">
      <b><xsl:value-of select="name()" /></b>
      <xsl:if test="text()"><xsl:text>: </xsl:text><xsl:value-of select="text()" /></xsl:if>
      <xsl:if test="@*">
        <table border="1" cellspacing="0" cellpadding="2" style="border-collapse: collapse; font-size: 9pt">
          <xsl:for-each select="@*">
            <tr><td><xsl:value-of select="name()" /></td><td><xsl:value-of select="." /></td></tr>
          </xsl:for-each>
        </table>
      </xsl:if>
      <xsl:apply-templates select="*" />
    </div>
  </xsl:template>
</xsl:stylesheet>
