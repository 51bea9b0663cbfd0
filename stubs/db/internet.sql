-- Ersatz-Schema (Stand-in) für eine Datenbank, die einem anderen Programm gehört: die
-- Datenbank des Internet-Shops ([Source-Database], immer MySQL/MariaDB). Es enthält nur die
-- Tabellen und Spalten, die das SQL in Garlevex/src liest oder schreibt, plus die
-- Primärschlüssel. Geladen von .ci/datenbank.sh in die Datenbank internet.
--
-- Die Exporte aus AFS (Export_To_Internet_*) bauen UPDATE und INSERT aus den Spalten der
-- Zieltabelle und lesen jeden Wert unter demselben Namen aus der AFS-Zeile: jede Spalte der
-- privemex_*-Tabellen und von ivg_adressen gibt es darum auch in der AFS-Tabelle bzw. in der
-- Abfrage des Kunden-Exports. Die Schlüssel kommen aus AFS und werden nicht hochgezählt.

-- Shop-Artikel, Quelle von Import_From_Internet_Artikel (Tabellenname fest im Code). Jede Spalte,
-- die der Import nicht ausschließt, wird in AFS `artikel` geschrieben; SW6Sichtbarkeit bis
-- Alternativartikel gibt es nur im Shop und stehen in der Ausschlussliste des Imports.
CREATE TABLE ivg_artikel (
  Artikel INT PRIMARY KEY, Mandant INT, Art SMALLINT, Artikelnummer VARCHAR(100),
  Bezeichnung VARCHAR(255), Warengruppe INT, EK DOUBLE,
  VK1 DOUBLE, VK2 DOUBLE, VK3 DOUBLE, VK4 DOUBLE, VK5 DOUBLE, Werbetext1 LONGTEXT,
  Bild1 VARCHAR(500), Bild2 VARCHAR(500), Bild3 VARCHAR(500), Bild4 VARCHAR(500), Bild5 VARCHAR(500),
  Bild6 VARCHAR(500), Bild7 VARCHAR(500), Bild8 VARCHAR(500), Bild9 VARCHAR(500), Bild10 VARCHAR(500),
  `Update` DATETIME,
  SW6Sichtbarkeit TINYINT, Bestellstaffel VARCHAR(100), Lieferzeit VARCHAR(100),
  ShopNichtBestellbarBeiBestand0 TINYINT, Marke VARCHAR(100), Alternativartikel VARCHAR(100)
);

-- Shop-Kunden: Ziel von Export_To_Internet_Kunden ([Source-Database] KundenTabelle, Vorgabe
-- ivg_adressen) mit genau den acht Spalten, die dessen Abfrage liefert; der Import liest hier
-- die Preisstufe VK des Kunden [Main] UUID.
CREATE TABLE ivg_adressen (
  Adresse INT PRIMARY KEY, Mandant INT, Art SMALLINT, Nummer VARCHAR(100), Plz VARCHAR(100), VK INT,
  `Update` DATETIME, uid VARCHAR(100)
);

-- Vorgabe von KundenTabelle in Search_UUID_from_Internet (dort privemex_adressen statt
-- ivg_adressen); darum gleich gebaut wie ivg_adressen.
CREATE TABLE privemex_adressen (
  Adresse INT PRIMARY KEY, Mandant INT, Art SMALLINT, Nummer VARCHAR(100), Plz VARCHAR(100), VK INT,
  `Update` DATETIME, uid VARCHAR(100)
);

-- Ziel von Export_To_Internet_Artikel ([Source-Database] ArtikelTabelle); eine Auswahl der
-- Spalten von AFS `artikel`.
CREATE TABLE privemex_artikel (
  Artikel INT PRIMARY KEY, Artikelnummer VARCHAR(100), Bezeichnung VARCHAR(255), VK1 DOUBLE,
  Gesperrt TINYINT, `Update` DATETIME
);

-- Ziel von Export_To_Internet_Dokumente ([Source-Database] DokumentTabelle); eine Auswahl der
-- Spalten von AFS `dokument`.
CREATE TABLE privemex_dokument (
  Zaehler INT PRIMARY KEY, Artikel INT, Titel VARCHAR(255), Dateiname VARCHAR(500), Thema VARCHAR(100),
  `Update` DATETIME
);
