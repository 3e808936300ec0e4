<?xml version="1.0" encoding="utf-8"?>
<!-- Просмотр книги покупок (NO_NDS.8) формата 5.04. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:tu="xalan://com.rennefen.mns.xsltutil.TextUtil" xmlns:ref="xalan://com.rennefen.mns.xsltutil.Reference"
    xmlns:js="xalan://com.rennefen.mns.xsltutil.JavaScript" exclude-result-prefixes="tu ref js">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:param name="index"/>
  <xsl:template match="/Файл">
    <html>
      <head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"/><title><xsl:value-of select="@ИдФайл"/></title></head>
      <body>
        <h3>Книга покупок <xsl:value-of select="$index"/></h3>
        <p>Файл <xsl:value-of select="@ИдФайл"/>, номер корректировки <xsl:value-of select="Документ/@НомКорр"/></p>
        <table border="1" cellspacing="0">
          <tr><th>№</th><th>Код вида операции</th><th>Номер и дата счета-фактуры</th><th>ИНН/КПП продавца</th><th>Стоимость покупок</th><th>В том числе без НДС</th><th>Сумма НДС</th></tr>
          <xsl:for-each select="Документ/КнигаПокуп/КнПокСтр">
            <tr>
              <td><xsl:value-of select="@НомерПор"/></td>
              <td><xsl:for-each select="КодВидОпер"><xsl:value-of select="."/><xsl:text> </xsl:text><xsl:value-of select="ref:getRefValue(string(.), 'КодВидОпер')"/><br/></xsl:for-each></td>
              <td><xsl:value-of select="@НомСчФПрод"/>; <xsl:value-of select="@ДатаСчФПрод"/></td>
              <td><xsl:for-each select="СвПрод/*"><xsl:value-of select="@ИННЮЛ|@ИННФЛ"/>/<xsl:value-of select="@КПП"/><br/></xsl:for-each></td>
              <td><xsl:value-of select="tu:round2(string(@СтоимПокупВ))"/></td>
              <td><xsl:value-of select="js:eval('(parseFloat(s1) - parseFloat(s2)).toFixed(2)', string(@СтоимПокупВ), string(@СумНДСВыч))"/></td>
              <td><xsl:value-of select="tu:round2(string(@СумНДСВыч))"/></td>
            </tr>
          </xsl:for-each>
          <tr><td colspan="6">Всего НДС</td><td><xsl:value-of select="tu:round2(string(Документ/КнигаПокуп/@СумНДСВсКПк))"/></td></tr>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
