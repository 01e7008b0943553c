<?xml version="1.0" encoding="utf-8"?>
<!-- A NAV online számla (navonlineszla.invoicexml, InvoiceData 1.x-3.0) HTML nézete, amelyet a könyvelés
     "NAV online számla megtekintése" menüpontja (MenuItemView_Click) a program mellől tölt be: minden elem a helyi nevével,
     a csoportok alcímként, az értékek névvel együtt, a séma verziójától (névterétől) függetlenül. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:template match="/">
    <html>
      <head><meta charset="utf-8"/><title>NAV online számla <xsl:value-of select="//*[local-name()='invoiceNumber'][1]"/></title></head>
      <body style="font-family: sans-serif; font-size: 10pt">
        <h2>NAV online számla: <xsl:value-of select="//*[local-name()='invoiceNumber'][1]"/></h2>
        <xsl:apply-templates select="*"/>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="*[*]">
    <div style="margin-left: 12px; border-left: 1px solid #ccc; padding-left: 6px">
      <b><xsl:value-of select="local-name()"/></b>
      <xsl:apply-templates select="*"/>
    </div>
  </xsl:template>
  <xsl:template match="*">
    <div style="margin-left: 12px"><xsl:value-of select="local-name()"/>: <xsl:value-of select="."/></div>
  </xsl:template>
</xsl:stylesheet>
