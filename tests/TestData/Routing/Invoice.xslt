<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:o="urn:order" exclude-result-prefixes="o">
  <xsl:template match="/o:Order">
    <Invoice xmlns="urn:invoice">
      <Amount><xsl:value-of select="o:Total" /></Amount>
    </Invoice>
  </xsl:template>
</xsl:stylesheet>
