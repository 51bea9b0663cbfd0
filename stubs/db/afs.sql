-- Ersatz-Schema (Stand-in) für eine Datenbank, die einem anderen Programm gehört: die
-- AFS-ERP-Datenbank ([AFS-Database], Type=1 = MySQL/MariaDB). Es enthält nur die Tabellen und
-- Spalten, die das SQL in Garlevex/src und DMSServer/src/ManagerForm.cs liest oder
-- schreibt, plus die Primärschlüssel. Die Typen folgen den Bindungen (OdbcType) und Lesezugriffen
-- im Code: Preise und Gewichte DOUBLE (gelesen mit "as double?"), Schalter TINYINT (als Text mit
-- "0"/"1" verglichen), vk_staffel.Zaehler ein vorzeichenbehaftetes INT (gelesen mit "(int)").
-- Der Server läuft mit lower_case_table_names=1, denn der Code schreibt `Artikel` und `artikel`,
-- `Adressen` und `adressen`. Geladen von .ci/datenbank.sh in die Datenbank afs.
--
-- Dasselbe Schema lädt .ci/datenbank.sh auch in die Datenbank export: die Export-Datenbank
-- ([Export-Database], ebenfalls einem anderen Programm zugehörig) ist ein Spiegel der
-- AFS-Datenbank. Export_Table/Export_Table_Mandant legen keine Tabellen an; sie leeren die
-- Zieltabelle und füllen sie nach deren Spalten, die es darum alle auch in AFS geben muss.

-- Artikel; ZusatzFeld1..10 stehen für die frei benannten Zusatzfelder ([Main] SyncField,
-- ZusatzFeldName1/2, MerXuZusatzFeldName1, Reset_ZusatzFelder); Bezeichnung2..5 für Bereinige_AFS_Artikel.
CREATE TABLE artikel (
  Artikel INT AUTO_INCREMENT PRIMARY KEY, Mandant INT, Art SMALLINT, Artikelnummer VARCHAR(100),
  Bezeichnung VARCHAR(255), Bezeichnung2 VARCHAR(255), Bezeichnung3 VARCHAR(255), Bezeichnung4 VARCHAR(255),
  Bezeichnung5 VARCHAR(255), Hersteller VARCHAR(100), Warengruppe INT, Bestand DOUBLE, Internet TINYINT,
  Gesperrt TINYINT, Lieferbar TINYINT, Kosten DOUBLE, EK DOUBLE,
  VK1 DOUBLE, VK2 DOUBLE, VK3 DOUBLE, VK4 DOUBLE, VK5 DOUBLE, PreiseNetto TINYINT, Lagerartikel TINYINT,
  `Rabattfähig` TINYINT, `Provisionsfähig` TINYINT, Hauptlager INT, Grundpreiseinheit VARCHAR(100),
  Grundpreisfaktor DOUBLE, Zubuchungseinheit DOUBLE, Abbuchungseinheit DOUBLE, Verpackungseinheit DOUBLE,
  Umsatzsteuer INT, `Währung` INT, Preiseinheit DOUBLE, Einheit VARCHAR(100), Langtextausgabe TINYINT,
  `Stücklistenausgabe` TINYINT, Kein_Skonto TINYINT, `Stücklistenbuchen` TINYINT,
  `StücklisteinPosten` TINYINT, LanginPosten TINYINT, Mindestbestand DOUBLE, `Update` DATETIME,
  Werbetext1 LONGTEXT, EANNummer VARCHAR(100), Nettogewicht DOUBLE, Bruttogewicht DOUBLE,
  Bild1 VARCHAR(500), Bild2 VARCHAR(500), Bild3 VARCHAR(500), Bild4 VARCHAR(500), Bild5 VARCHAR(500),
  Bild6 VARCHAR(500), Bild7 VARCHAR(500), Bild8 VARCHAR(500), Bild9 VARCHAR(500), Bild10 VARCHAR(500),
  ZusatzFeld1 VARCHAR(100), ZusatzFeld2 VARCHAR(100), ZusatzFeld3 VARCHAR(100), ZusatzFeld4 VARCHAR(100),
  ZusatzFeld5 VARCHAR(100), ZusatzFeld6 VARCHAR(100), ZusatzFeld7 VARCHAR(100), ZusatzFeld8 VARCHAR(100),
  ZusatzFeld9 VARCHAR(100), ZusatzFeld10 VARCHAR(100)
);

-- Adressen: die Spalten von Insert_Adresse in dessen Reihenfolge, dazu uid (Kunden-Export ins
-- Internet) und ZusatzFeld1..10 ([SonneNext]-Nummern, Fachhandelspartner).
CREATE TABLE adressen (
  Adresse INT AUTO_INCREMENT PRIMARY KEY,
  Mandant INT, Art SMALLINT, Mitarbeiter INT, Rabattmatrix INT, Nummer VARCHAR(100), Kartennummer VARCHAR(100),
  Suchbegriff VARCHAR(255), Kennung VARCHAR(100), Anrede VARCHAR(100), Firma1 VARCHAR(255),
  Firma2 VARCHAR(255), Name VARCHAR(100), Vorname VARCHAR(100), Titel VARCHAR(100), Strasse VARCHAR(255),
  Land VARCHAR(100), LandName VARCHAR(100), Plz VARCHAR(100), Ort VARCHAR(100), `Plz-Postfach` VARCHAR(100),
  Postfach VARCHAR(100), Spedition VARCHAR(100), Telefon VARCHAR(100), Telefon2 VARCHAR(100),
  Telefax VARCHAR(100), Handy VARCHAR(100), `E-Mail` VARCHAR(255), Internet VARCHAR(255), Erster_Kontakt DATE,
  Letztes_Angebot DATE, Letzte_Rechnung DATE, Letzter_Kontakt DATE, Geburtstag DATE, Wiedervorlage DATE,
  Warnung VARCHAR(255), Briefanrede VARCHAR(255), Steuer INT, Zahlungskondition INT, Waehrung INT, Rabatt INT,
  VK INT, Sprache INT, Umsatz DOUBLE, Kreditlimit DOUBLE, Kredit DOUBLE, Bonus DOUBLE, Guthaben DOUBLE,
  FibuKontonummer INT, Fibusammelkonto TINYINT, Bank VARCHAR(255), Blz VARCHAR(100), Kontonummer VARCHAR(100),
  Kontoinhaber VARCHAR(255), EGID VARCHAR(100), UnsereKundennr VARCHAR(100), Lieferstop TINYINT,
  Serienbrief TINYINT, Serienmail TINYINT, Online TINYINT, Status INT, Multimedia INT, Selekt SMALLINT,
  Mody SMALLINT, Lieferart VARCHAR(100), Steuernummer VARCHAR(100), Passwort VARCHAR(100),
  Mindermengen TINYINT, Onlinenot TINYINT, IBAN VARCHAR(100), BIC VARCHAR(100), Filiale INT,
  Kostenstelle VARCHAR(100), Umsatz_VorVorjahr DOUBLE, Umsatz_Vorjahr DOUBLE, Umsatz_Jahr DOUBLE,
  Umsatz_Soll DOUBLE, ShopKennung VARCHAR(100), EMailRechnung VARCHAR(255), EMailMahnung VARCHAR(255),
  ERechnung TINYINT, KeineTeillieferung TINYINT, Laenge DOUBLE, Breite DOUBLE, Lieferrhythmus INT,
  Mindestauftragswert DOUBLE, Reklamationspauschale DOUBLE, Reklamationsfrist INT, Mandatsnummer VARCHAR(100),
  Mandatsdatum DATE, L_Firma VARCHAR(255), L_Firma2 VARCHAR(255), L_Name VARCHAR(100), L_Vorname VARCHAR(100),
  L_Strasse VARCHAR(255), L_Land VARCHAR(100), L_Plz VARCHAR(100), L_Ort VARCHAR(100), Porto DOUBLE,
  Datenschutz TINYINT, Datenschutz_am DATE, Datenschutzbeauftragter INT, `Update` DATETIME,
  MailbotStop TINYINT, Bemerkung TEXT, Notiz TEXT, Lieferanschrift TEXT, Werbetext1 TEXT, ShopUrl TEXT,
  KATEGORIE TEXT, Mandatsdatei TEXT,
  uid VARCHAR(100),
  ZusatzFeld1 VARCHAR(100), ZusatzFeld2 VARCHAR(100), ZusatzFeld3 VARCHAR(100), ZusatzFeld4 VARCHAR(100),
  ZusatzFeld5 VARCHAR(100), ZusatzFeld6 VARCHAR(100), ZusatzFeld7 VARCHAR(100), ZusatzFeld8 VARCHAR(100),
  ZusatzFeld9 VARCHAR(100), ZusatzFeld10 VARCHAR(100)
);

-- Aufträge: die Spalten von Insert_Auftrag in dessen Reihenfolge. Lieferdatum und Sort sind Text,
-- weil Insert_Auftrag dort "" als VarChar bindet.
CREATE TABLE auftrag (
  Auftrag INT AUTO_INCREMENT PRIMARY KEY,
  Mandant INT, Art SMALLINT, Adresse1 INT, Version INT, Filiale INT, Filiale2 INT, Projektverwaltung INT,
  Status INT, Geraet INT, VersandMwSt INT, Projektnr VARCHAR(100), Vorgangsnummer VARCHAR(100),
  Auftragsnummer VARCHAR(100), AuftragABNr VARCHAR(100), Angebotsnr VARCHAR(100), Lieferscheinnr VARCHAR(100),
  Rechnungsnr VARCHAR(100), Gutschriftsnr VARCHAR(100), ShopID VARCHAR(100), AuftragInfos VARCHAR(100),
  `Währung` INT, Faktor DOUBLE, Konto INT, Dokument INT, Bestellart INT, Zahlungsart INT, Mitarbeiter INT,
  Vertreter INT, Vertreter2 INT, VProv2 DOUBLE, Steuer INT, Verrechnet INT, Lieferart VARCHAR(100),
  GELANG_STATUS INT, Bestellnummer VARCHAR(100), Bestelldatum DATE, Auftragsdatum DATE, Vorgangsdatum DATE,
  Vorgangszeit TIME, USTDatum DATE, Buchdatum DATE, Valutadatum DATE, Eingangsdatum DATE,
  Lieferdatum VARCHAR(100), Betrag DOUBLE, Bezahlt DOUBLE, BezahlungProjekt DOUBLE, BezahlungDirekt DOUBLE,
  Offen DOUBLE, Skonto DOUBLE, VBetrag DOUBLE, Minderung DOUBLE, Rohertrag DOUBLE, Netto DOUBLE, Abo DOUBLE,
  Porto DOUBLE, Verpackung DOUBLE, Versicherung DOUBLE, Eilzuschlag DOUBLE, Sendungsnummer VARCHAR(100),
  GRabatt DOUBLE, GXRabatt DOUBLE, Skonto1 DOUBLE, Skonto2 DOUBLE, Tage1 SMALLINT, Tage2 SMALLINT,
  Tage3 SMALLINT, SkontoDatum1 DATE, SkontoDatum2 DATE, SkontoDatum3 DATE, SkontoBetrag1 DOUBLE,
  SkontoBetrag2 DOUBLE, Mindermengenzuschlag DOUBLE, Abgeschlossen TINYINT, Gedruckt TINYINT, Gefaxt TINYINT,
  Gemailt TINYINT, Lagergebucht TINYINT, Lagerreserviert TINYINT, Lagerrueckstand TINYINT,
  Lagerabgeschlossen TINYINT, Fibu_Forderung TINYINT, Fibu_Verbindlichkeit TINYINT, FibuBuchung1 INT,
  FibuBuchung2 INT, Storniert TINYINT, Fortgefuehrt TINYINT, ZBericht TINYINT, Verbucht TINYINT,
  NichtMahnen TINYINT, GutVerrechnet TINYINT, EDI_Gesendet TINYINT, LI_Bestellt TINYINT, MailbotStop TINYINT,
  MailbotLastOffer DATETIME, Selekt SMALLINT, Mody SMALLINT, Bonus DOUBLE, Kostenstelle VARCHAR(100),
  Wiedervorlage DATE, Start DATETIME, Ende DATETIME, Deaktiviert TINYINT, Sort VARCHAR(100),
  Vertiebskosten DOUBLE, Paypal_TransaktionsID VARCHAR(100), Mandatsnummer VARCHAR(100), L_Firma VARCHAR(255),
  L_Firma2 VARCHAR(255), L_Name VARCHAR(100), L_Vorname VARCHAR(100), L_Strasse VARCHAR(255),
  L_Land VARCHAR(100), L_Plz VARCHAR(100), L_Ort VARCHAR(100), L_Pakstationsnummer VARCHAR(100),
  L_Postnummer VARCHAR(100), R_Firma1 VARCHAR(255), R_Firma2 VARCHAR(255), R_Name VARCHAR(100),
  R_Vorname VARCHAR(100), R_Strasse VARCHAR(255), R_Land VARCHAR(100), R_Plz VARCHAR(100), R_Ort VARCHAR(100),
  FREIGABE_STATUS VARCHAR(100), AngebotsManager VARCHAR(100), ZENTRALE TINYINT, Inc_min DOUBLE, Hinweis TEXT,
  Hinweisfort TEXT, STATUS_INFO TEXT, Vortext TEXT, Nachtext TEXT, `Update` DATETIME, Lieferanschrift TEXT,
  Bemerkung1 TEXT, Bemerkung2 TEXT
);

-- Positionen: die Spalten von Insert_Positionen in dessen Reihenfolge.
CREATE TABLE positionen (
  Zaehler INT AUTO_INCREMENT PRIMARY KEY,
  Auftrag INT, Artikel INT, Adresse INT, Adresse3 INT, Lager INT, Sort INT, Ebene INT, Art SMALLINT,
  Pos VARCHAR(100), Bestellnummer VARCHAR(100), PBezeichnung VARCHAR(255), PGruppe VARCHAR(100),
  Revision VARCHAR(100), Anzahl DOUBLE, EK DOUBLE, Preis DOUBLE, Rabatt DOUBLE, Aufschlag DOUBLE,
  Rabatt2 DOUBLE, Rabatt3 DOUBLE, RabattG DOUBLE, Preiseinheit DOUBLE, GEK DOUBLE, RabattEK DOUBLE,
  GPreis DOUBLE, Liefertermin DATE, Lagerdatum DATE, Lieferanzahl DOUBLE, Frei1 VARCHAR(100),
  Frei2 VARCHAR(100), Frei3 VARCHAR(100), Faktor DOUBLE, Provision DOUBLE, Mitarbeiter INT, Rueckstand DOUBLE,
  SONDERUST INT, WARE1 INT, WARE2 INT, WARE3 INT, WARE4 INT, WARE5 INT, Projekt DATE, STBuchen TINYINT,
  Gedruck TINYINT, VEAnzahl DOUBLE, VEEinheit VARCHAR(100), VEInhalt DOUBLE, PBestand DOUBLE, PPreis DOUBLE,
  VIPreis DOUBLE, Kommissioniert DOUBLE, BE_LI_AB VARCHAR(100), BE_LI_Menge DOUBLE, BE_Termin DATE,
  Intra VARCHAR(100), Intra_Land VARCHAR(100), ReverseCharge TINYINT, Auswertung VARCHAR(100),
  Wiedervorlage DATE, `Update` DATETIME, Zusatztext1 TEXT, Zusatztext2 TEXT, Bemerkung TEXT
);

-- Dokumente (DMS). Update bekommt beim Einfügen die aktuelle Zeit, denn die DMS-Einfügungen
-- setzen es nicht, der Internet-Export liest es aber mit Convert.ToDateTime.
CREATE TABLE dokument (
  Zaehler INT AUTO_INCREMENT PRIMARY KEY, Auftrag INT, Adresse INT, Artikel INT, Mitarbeiter INT,
  Art SMALLINT, Titel VARCHAR(255), Dateiname VARCHAR(500), Thema VARCHAR(100), Bemerkung VARCHAR(255),
  Autor VARCHAR(100), Erfasst DATETIME, Uhrzeit TIME, `Geändert` DATETIME,
  `Update` DATETIME DEFAULT CURRENT_TIMESTAMP,
  FREIFELD01 VARCHAR(30), FREIFELD02 VARCHAR(30), FREIFELD03 VARCHAR(30), FREIFELD04 VARCHAR(30),
  FREIFELD05 VARCHAR(30), FREIFELD06 VARCHAR(30), FREIFELD07 VARCHAR(30), FREIFELD08 VARCHAR(30),
  FREIFELD09 VARCHAR(30), FREIFELD10 VARCHAR(30)
);

CREATE TABLE vk_staffel (
  Zaehler INT AUTO_INCREMENT PRIMARY KEY, Artikel INT, VK INT, Menge DOUBLE, Preis DOUBLE, `Update` DATETIME
);

-- Nummernkreise: Nummer ist eine Vorlage mit {NUMMER}.
CREATE TABLE nummern (
  ZAEHLER INT AUTO_INCREMENT PRIMARY KEY, ART INT, MANDANT INT, `NEXT` INT, Nummer VARCHAR(100)
);

CREATE TABLE auftrag_art (Art SMALLINT PRIMARY KEY, Bezeichnung VARCHAR(100));
CREATE TABLE zahlart (Zahlungsart INT PRIMARY KEY, Art VARCHAR(100));
CREATE TABLE mwst (MwSt_Satz INT PRIMARY KEY, NEU_MWST DOUBLE);
CREATE TABLE land (Land VARCHAR(10) PRIMARY KEY, LandName VARCHAR(100));
CREATE TABLE warengruppe (Warengruppe INT PRIMARY KEY, Mandant INT);

-- Mandanten; Zusatz2 hält Einstellungen im INI-Format (Get_AFS_INI_Value, Get_AFS_Settings).
CREATE TABLE mandant (Mandant INT PRIMARY KEY, Zusatz2 LONGTEXT);

CREATE TABLE seriennummer (Zaehler INT AUTO_INCREMENT PRIMARY KEY, Seriennummer VARCHAR(100), Artikel INT, Posten INT);
CREATE TABLE user_lager_history (ID INT AUTO_INCREMENT PRIMARY KEY, Artikel INT, Art INT, Menge DOUBLE);
CREATE TABLE ansprechpartner (Zaehler INT AUTO_INCREMENT PRIMARY KEY, Adresse INT);
