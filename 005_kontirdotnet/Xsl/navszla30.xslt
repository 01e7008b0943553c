<?xml version="1.0" encoding="utf-8"?>
<!-- A 3.0-s (originalRequestVersion) NAV online számlák nézete: ugyanaz, mint a navszla.xslt. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="navszla.xslt"/>
</xsl:stylesheet>
