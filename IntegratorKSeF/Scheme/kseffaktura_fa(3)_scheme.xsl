<?xml version="1.0" encoding="UTF-8"?>
<!-- Podgląd faktury KSeF (FA (3), czyta też FA (2)): elementy wybierane po nazwie lokalnej,
     więc przestrzeń nazw schematu nie ma znaczenia. NrKSeF to pierwszy element pod korzeniem. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="UTF-8" indent="yes"/>

  <xsl:variable name="fa" select="/*/*[local-name()='Fa']"/>
  <xsl:variable name="waluta" select="$fa/*[local-name()='KodWaluty']"/>

  <xsl:template match="/">
    <html>
      <head>
        <meta http-equiv="Content-Type" content="text/html; charset=UTF-8"/>
        <title>Faktura <xsl:value-of select="$fa/*[local-name()='P_2']"/></title>
        <style>
          body { font-family: Arial, sans-serif; font-size: 12px; margin: 16px; }
          h1 { font-size: 18px; margin: 0 0 4px 0; }
          .parties { width: 100%; margin: 12px 0; }
          .parties td { vertical-align: top; width: 50%; padding: 4px; }
          .table-basic { border-collapse: collapse; width: 100%; margin: 8px 0; }
          .table-basic__cell { border: 1px solid #999; padding: 3px 5px; }
          .table-basic__cell--to-right { text-align: right; }
          .total { font-size: 14px; font-weight: bold; margin-top: 8px; }
        </style>
      </head>
      <body>
        <h1>Faktura <xsl:value-of select="$fa/*[local-name()='RodzajFaktury']"/> nr <span id="numerFaktury"><xsl:value-of select="$fa/*[local-name()='P_2']"/></span></h1>
        <div>Numer KSeF: <span id="nrKSeF"><xsl:value-of select="/*/*[local-name()='NrKSeF']"/></span></div>
        <div>Data wystawienia: <xsl:value-of select="$fa/*[local-name()='P_1']"/>
          <xsl:if test="$fa/*[local-name()='P_1M']">, miejsce: <xsl:value-of select="$fa/*[local-name()='P_1M']"/></xsl:if></div>
        <xsl:if test="$fa/*[local-name()='P_6']">
          <div>Data dostawy/wykonania usługi: <xsl:value-of select="$fa/*[local-name()='P_6']"/></div>
        </xsl:if>
        <xsl:if test="$fa/*[local-name()='NrFaKorygowany'] or $fa/*[local-name()='DaneFaKorygowanej']">
          <div>Faktura korygowana: <xsl:value-of select="$fa/*[local-name()='DaneFaKorygowanej']/*[local-name()='NrFaKorygowanej']"/>
            <xsl:if test="$fa/*[local-name()='PrzyczynaKorekty']">, przyczyna: <xsl:value-of select="$fa/*[local-name()='PrzyczynaKorekty']"/></xsl:if></div>
        </xsl:if>

        <table class="parties">
          <tr>
            <td>
              <b>Sprzedawca</b>
              <xsl:apply-templates select="/*/*[local-name()='Podmiot1']"/>
            </td>
            <td>
              <b>Nabywca</b>
              <xsl:apply-templates select="/*/*[local-name()='Podmiot2']"/>
            </td>
          </tr>
        </table>

        <b>Pozycje</b>
        <table class="table-basic">
          <tr>
            <th class="table-basic__cell">Lp.</th>
            <th class="table-basic__cell">Nazwa</th>
            <th class="table-basic__cell">Jedn.</th>
            <th class="table-basic__cell">Ilość</th>
            <th class="table-basic__cell">Cena jedn.</th>
            <th class="table-basic__cell">Stawka</th>
            <th class="table-basic__cell">Wartość</th>
          </tr>
          <xsl:for-each select="$fa/*[local-name()='FaWiersz']">
            <tr>
              <td class="table-basic__cell"><xsl:value-of select="*[local-name()='NrWierszaFa']"/><xsl:if test="*[local-name()='StanPrzed']"> (przed korektą)</xsl:if></td>
              <td class="table-basic__cell"><xsl:value-of select="*[local-name()='P_7']"/></td>
              <td class="table-basic__cell"><xsl:value-of select="*[local-name()='P_8A']"/></td>
              <td class="table-basic__cell table-basic__cell--to-right"><xsl:value-of select="*[local-name()='P_8B']"/></td>
              <td class="table-basic__cell table-basic__cell--to-right"><xsl:value-of select="*[local-name()='P_9A'] | *[local-name()='P_9B']"/></td>
              <td class="table-basic__cell"><xsl:value-of select="*[local-name()='P_12']"/></td>
              <td class="table-basic__cell table-basic__cell--to-right"><xsl:value-of select="*[local-name()='P_11'] | *[local-name()='P_11A']"/></td>
            </tr>
          </xsl:for-each>
        </table>

        <b>Podsumowanie stawek</b>
        <table class="table-basic">
          <tr>
            <th class="table-basic__cell">Stawka</th>
            <th class="table-basic__cell">Netto</th>
            <th class="table-basic__cell">VAT</th>
          </tr>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'23% lub 22%'"/><xsl:with-param name="nr" select="'1'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'8% lub 7%'"/><xsl:with-param name="nr" select="'2'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'5%'"/><xsl:with-param name="nr" select="'3'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'4% (ryczałt taksówkowy)'"/><xsl:with-param name="nr" select="'4'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'OSS'"/><xsl:with-param name="nr" select="'5'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'0% (kraj)'"/><xsl:with-param name="nr" select="'6_1'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'0% (WDT)'"/><xsl:with-param name="nr" select="'6_2'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'0% (eksport)'"/><xsl:with-param name="nr" select="'6_3'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'zw'"/><xsl:with-param name="nr" select="'7'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'np (poza krajem)'"/><xsl:with-param name="nr" select="'8'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'np (art. 100)'"/><xsl:with-param name="nr" select="'9'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'odwrotne obciążenie'"/><xsl:with-param name="nr" select="'10'"/></xsl:call-template>
          <xsl:call-template name="stawka"><xsl:with-param name="opis" select="'marża'"/><xsl:with-param name="nr" select="'11'"/></xsl:call-template>
        </table>

        <div class="total">Kwota należności ogółem: <span id="kwotaOgolem"><xsl:value-of select="$fa/*[local-name()='P_15']"/></span>&#160;<xsl:value-of select="$waluta"/></div>
        <xsl:for-each select="$fa/*[local-name()='Platnosc']/*[local-name()='TerminPlatnosci']/*[local-name()='Termin']">
          <div>Termin płatności: <xsl:value-of select="."/></div>
        </xsl:for-each>
        <xsl:for-each select="$fa/*[local-name()='Platnosc']/*[local-name()='RachunekBankowy']/*[local-name()='NrRB']">
          <div>Rachunek: <xsl:value-of select="."/></div>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>

  <!-- Podmiot: identyfikator (NIP albo inny), nazwa, adres, kraj. -->
  <xsl:template match="*[local-name()='Podmiot1' or local-name()='Podmiot2']">
    <xsl:variable name="dane" select="*[local-name()='DaneIdentyfikacyjne']"/>
    <xsl:variable name="adres" select="*[local-name()='Adres']"/>
    <div>NIP: <xsl:value-of select="$dane/*[local-name()='KodUE' or local-name()='KodKraju']"/><xsl:value-of select="$dane/*[local-name()='NIP' or local-name()='NrVatUE' or local-name()='NrID']"/></div>
    <div><xsl:value-of select="$dane/*[local-name()='Nazwa']"/></div>
    <div><xsl:value-of select="$adres/*[local-name()='AdresL1']"/></div>
    <div><xsl:value-of select="$adres/*[local-name()='AdresL2']"/></div>
    <div><xsl:value-of select="$adres/*[local-name()='KodKraju']"/></div>
  </xsl:template>

  <!-- Wiersz podsumowania stawki: tylko gdy jest P_13_nr. -->
  <xsl:template name="stawka">
    <xsl:param name="opis"/>
    <xsl:param name="nr"/>
    <xsl:variable name="netto" select="$fa/*[local-name()=concat('P_13_', $nr)]"/>
    <xsl:if test="$netto">
      <tr>
        <td class="table-basic__cell"><xsl:value-of select="$opis"/></td>
        <td class="table-basic__cell table-basic__cell--to-right"><xsl:value-of select="$netto"/></td>
        <td class="table-basic__cell table-basic__cell--to-right"><xsl:value-of select="$fa/*[local-name()=concat('P_14_', $nr)]"/></td>
      </tr>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
