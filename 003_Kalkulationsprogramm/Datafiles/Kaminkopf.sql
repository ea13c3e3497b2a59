-- Leere Datenbank, in die Worker.CheckSQLite die Kaminkopfpreise überträgt.
-- sqlite3 Kaminkopf.db3 < Kaminkopf.sql

CREATE TABLE Kaminkopf (
    Artikelnummer TEXT NOT NULL,
    Hoehe INTEGER NOT NULL,
    Preis NUMERIC NOT NULL,
    PRIMARY KEY (Artikelnummer, Hoehe)
);
